using System.Linq;

namespace Rennonor.nipca
{
    /// <summary>
    /// Only OK comes from CGIs, and the values below it are set locally.
    /// </summary>
    public enum NSTStatus
    {
        OK = 1,

        // These codes are not received from CGIs.
        FILE_NOT_EXIST = 0,
        ERROR = -1,
        VER_ERROR = -2,
    }
}
