namespace Rennonor.nipca
{
    public enum NSTLevel
    {
        /// <summary>
        /// Ordered levels from ROOT to PARAMS, then MULTI_CGI; ordinals start at zero.
        /// </summary>
        ROOT, SEGMENT, CHAPTER, SECTION, PARAMS, MULTI_CGI
    }
}
