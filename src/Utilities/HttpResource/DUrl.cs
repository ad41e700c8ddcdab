using System;

namespace Rennonor.Utilities.HttpResource
{
    /// <summary>
    /// Keeps the text as given in Url beside the parsed Uri form. The base constructor throws
    /// UriFormatException for relative or malformed text.
    /// </summary>
    class DUrl : Uri
    {
        /// <summary>
        /// Append string format url.
        /// </summary>
        public string Url
        {
            get;
            set;
        }

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="urlString">URL</param>
        public DUrl(string urlString) : base(urlString)
        {
            Url = urlString;
        }

        /// <summary>
        /// Get URL host part
        /// </summary>
        /// <returns></returns>
        public string HostPart()
        {
            return Authority;      
        }

        /// <summary>
        /// Get URL Path and Query part.
        /// </summary>
        /// <returns></returns>
        public string PathAndQueryPart()
        {
            return PathAndQuery;
        }

        /// <summary>
        /// Get URL Path part.
        /// </summary>
        /// <returns></returns>
        public string PathPart()
        { 
            // Joining the segments gives the escaped path without the query, for example "/a/b/".
            string result="";
            foreach (string path in Segments)
            {
                result += path;
            }
            return result;
        }

        /// <summary>
        /// Get URL query part.
        /// </summary>
        /// <returns></returns>
        public string QueryPart()
        {
            if (string.IsNullOrEmpty(Query))
            {
               return "";
            }
            // Drops the leading '?'.
            return Query.Substring(1);
        }

        /// <summary>
        /// Get HTTP Request and Path Part.
        /// </summary>
        /// <returns></returns>
        public string RequestAndPathPart()
        {            
            return Url.Split('?')[0];
        }
    }
}
