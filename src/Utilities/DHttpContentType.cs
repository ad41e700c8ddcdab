/*
 * Content type labels for HTTP bodies, including ACVS variants split by H.264 and H.265.
 */
namespace Rennonor.Utilities
{
    public enum DHttpContentType
    {
        TEXT,
        XML,
        JSON,
        ACAS,
        ACVS,
        ACVS_H264,
        ACVS_H265,
    }
}
