/*
 * HTTP method choices, with None as the zero default ahead of GET, POST and PUT.
 */
namespace GartaZa
{
    public enum HttpType
    {
        None,
        GET,
        POST,
        PUT
    }
}
