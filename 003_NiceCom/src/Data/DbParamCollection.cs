/*
 * Keeps an ordered list of DbParam objects, so a parameter set can be declared once with SetParam
 * and then refilled by position with SetValue before each run.
 */
using System.Collections.Generic;

namespace Nice.Com.Data
{
    public class DbParamCollection
    {
        private readonly List<DbParam> _params;

        public DbParamCollection()
        {
            _params = new List<DbParam>();
        }

        public void Add(DbParam item)
        {
            _params.Add(item);
        }

        public void Remove(DbParam item)
        {
            _params.Remove(item);
        }

        public void RemoveAt(int index)
        {
            _params.RemoveAt(index);
        }

        /// <summary>
        /// Replaces the whole list, and a null array leaves it empty.
        /// </summary>
        public void SetParam(params DbParam[] dbParams)
        {
            _params.Clear();

            if (dbParams != null)
            {
                for (int a = 0; a < dbParams.Length; a++)
                {
                    _params.Add(dbParams[a]);
                }
            }
        }

        /// <summary>
        /// Values are matched by index, so the third value goes to the third parameter; extra
        /// values throw once past Count, and null changes nothing.
        /// </summary>
        public void SetValue(params object[] objs)
        {
            if (objs != null)
            {
                for (int a = 0; a < objs.Length; a++)
                {
                    _params[a].Value = objs[a];
                }
            }
        }

        public DbParam[] ToArray() => _params.ToArray();

        public void Clear() => _params.Clear();

        public int Count => _params.Count;
    }
}
