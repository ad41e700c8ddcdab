/*
 * HTTP request kinds, mixing plain verbs with streaming and file-upload variants.
 */
namespace Rennonor.Utilities.HttpResource
{
    public enum HttpMethods
    {
        GET,
        POST,
        POSTSTREAM,
        UPLOADFILE,
        HEAD
    }
}
