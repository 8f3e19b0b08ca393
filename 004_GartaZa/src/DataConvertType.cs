/*
 * Tells IDataConverter.Convert which direction to handle, with None as the zero default.
 */
namespace GartaZa
{
    public enum DataConvertType
    {
        None,
        Request,
        Response
    }
}
