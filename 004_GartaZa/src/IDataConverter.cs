/*
 * Contract for a converter tied to one PosType: Convert takes a DataConvertType and a string and
 * returns a string, and ServerPage exposes a page string.
 */
namespace GartaZa
{
    public interface IDataConverter
    {
        PosType PosType { get; }
        string ServerPage { get; }
        string Convert(DataConvertType type, string data);
    }
}
