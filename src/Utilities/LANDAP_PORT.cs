/*
 * Port numbers per protocol version; V1V3 is an alias with the same value as V1.
 */
namespace Rennonor.Utilities
{
    public enum LANDAP_PORT
    {
        V1 = 0xF600, // 62976
        V3 = 0xF700, // 63232
        V1V3 = V1,
    }
}
