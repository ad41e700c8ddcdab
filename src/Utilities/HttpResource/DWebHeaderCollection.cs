using System;
using System.Net;

namespace Rennonor.Utilities.HttpResource
{
    /// <summary>
    /// Http header add override only contain string argument. 
    /// </summary>
    public class DWebHeaderCollection : WebHeaderCollection
    {
        //allow that duplicated keys can be added.
        public bool Add(string header)
        {
            try
            {
                base.Add(header);
            }
            catch (Exception) 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// -1 when the header is missing. 0 when it is present but not an integer.
        /// </summary>
        public int ContentLength()
        {
            string len = this["Content-Length"];
            int result = -1;
            if (len != null)
            {
                DUtil.StrToInt(len, out result);
            }
            return result;
        }
    }
}
