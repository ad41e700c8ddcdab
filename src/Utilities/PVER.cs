/*
 * Protocol version identifiers; only versions 1 and 3 are defined, with no version 2.
 */
namespace Rennonor.Utilities
{
    public enum PVER
    {
        V1 = 0x01,
        V3 = 0x03,
    }
}
