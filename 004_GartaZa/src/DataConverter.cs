/*
 * Picks the data converter for a POS type; any type other than the two listed yields null, so
 * callers must check.
 */
namespace GartaZa
{
    public class DataConverter
    {
        public static IDataConverter Create(PosType posType)
        {
            switch (posType)
            {
                case PosType.META: return new MetaDataConverter();
                case PosType.OKPOS: return new OkposDataConverter();
                default: return null;
            }
        }
    }
}
