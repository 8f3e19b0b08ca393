/*
 * Holds one database command parameter as a mutable record of name, data type, direction and
 * value, with constructors that fill whichever of these the caller has and default the rest.
 */
using System.Data;

namespace Nice.Com.Data
{
    public class DbParam
    {
        private string _name;
        private object _value;
        private DbDataType _type;
        private ParameterDirection _direction;

        /// <summary>
        /// An empty parameter has an empty name, type None, Input direction and DBNull as its value
        /// rather than null.
        /// </summary>
        public DbParam()
        {
            _name = "";
            _value = System.DBNull.Value;
            _type = DbDataType.None;
            _direction = ParameterDirection.Input;
        }

        public DbParam(string name, DbDataType type)
        {
            _name = name;
            _type = type;
            _direction = ParameterDirection.Input;
            _value = System.DBNull.Value;
        }

        public DbParam(string name, DbDataType type, object value)
        {
            _name = name;
            _type = type;
            _direction = ParameterDirection.Input;
            _value = value;
        }

        /// <summary>
        /// Only this overload sets a direction other than Input, for example Output or ReturnValue.
        /// </summary>
        public DbParam(string name, DbDataType type, ParameterDirection direction, object value)
        {
            _name = name;
            _type = type;
            _direction = direction;
            _value = value;
        }

        public string Name { get => _name; set => _name = value; }
        public DbDataType Type { get => _type; set => _type = value; }
        public ParameterDirection Direction { get => _direction; set => _direction = value; }
        public object Value { get => _value; set => _value = value; }
    }
}
