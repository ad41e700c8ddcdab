/*
 * Holds no data and does nothing beyond its empty parameterless constructor.
 */
namespace Rennonor.Utilities.HttpResource
{
    class DHttpResource
    {
        public DHttpResource()
        { 
        }
    }
}
