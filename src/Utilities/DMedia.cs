/*
 * Media kinds, with NONE at -1 so VIDEO and AUDIO keep ordinals 0 and 1.
 */
namespace Rennonor.Utilities
{
    public enum DMedia
    {
        NONE = -1,
        VIDEO = 0,
        AUDIO = 1,
    }
}
