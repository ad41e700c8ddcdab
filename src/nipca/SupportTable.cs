/*
 * Holds one CGI support description in which six list-valued fields each arrive as a single
 * semicolon-separated string. Setting any of them stores the raw text in its private field and
 * fills the matching public array through _splitParameter, so the string and the array stay in
 * step as long as values come in through the properties.
 */
namespace Rennonor.nipca
{
    public class SupportTable
    {
        public string cgi_support { get; set; }

        private string _parameter_items;
        private string _parameter_limitation;
        private string _parameter_support;
        private string _response_items;
        private string _response_limitation;
        private string _response_support;

        /// <summary>
        /// These arrays are written by the property setters but can also be assigned directly,
        /// which would leave them out of step with the strings. Empty segments are kept: "a;;b"
        /// gives three elements and "a;b;" ends with an empty one.
        /// </summary>
        public string[] parameter_items_ary;
        public string[] parameter_limitation_ary;
        public string[] parameter_support_ary;
        public string[] response_items_ary;
        public string[] response_limitation_ary;
        public string[] response_support_ary;
        public string parameter_items
        {
            get { return this._parameter_items; }
            // The getter returns the raw text, not a rebuilt join of the array.
            set { this._splitParameter(value, out this._parameter_items, out this.parameter_items_ary); }
        }
        public string parameter_limitation
        {
            get { return this._parameter_limitation; }
            set { this._splitParameter(value, out this._parameter_limitation, out this.parameter_limitation_ary); }
        }
        public string parameter_support
        {
            get { return this._parameter_support; }
            set { this._splitParameter(value, out this._parameter_support, out this.parameter_support_ary); }
        }
        public string response_items
        {
            get { return this._response_items; }
            set { this._splitParameter(value, out this._response_items, out this.response_items_ary); }
        }
        public string response_limitation
        {
            get { return this._response_limitation; }
            set { this._splitParameter(value, out this._response_limitation, out this.response_limitation_ary); }
        }
        public string response_support
        {
            get { return this._response_support; }
            set { this._splitParameter(value, out this._response_support, out this.response_support_ary); }
        }
        private void _splitParameter(string inValue, out string param, out string[] param_ary)
        {
            // A null value clears both outputs, so the array is null rather than empty; an empty
            // string gives an array holding one empty element.
            param = inValue;
            if (inValue != null)
                param_ary = (inValue).Split(';');
            else
                param_ary = null;
        }
    }
}
