/*
 * Transport choices, with None declared first so that it is the value 0 and the default.
 */
namespace GartaZa
{
    public enum CommProtocol
    {
        None,
        TCP,
        HTTP,
        OKDC,
        ROBOT,
    }
}
