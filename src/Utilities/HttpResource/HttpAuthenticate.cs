/*
 * Authentication schemes as bit values; BOTH equals BASIC and DIGEST combined, and DAUTH is its
 * own bit.
 */
namespace Rennonor.Utilities.HttpResource
{
    public enum HttpAuthenticate
    {
        NONE = 0x00,
        BASIC = 0X01,
        DIGEST = 0X02,
        BOTH = 0X03,
        DAUTH = 0X04
    }
}
