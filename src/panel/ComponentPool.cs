/*
 * Links device CGI parameters to WinForms controls inside an owning UserControl and moves values
 * between the two. Each registration stores a four-string mapping of parameter name, control name,
 * control type and check type; each operation walks these mappings, finds the control by name
 * anywhere under the owner and acts by the type string. setComponentSupportStatus and the
 * combo-building methods ask the device's command description what a section supports,
 * setComponentValue pushes a NameValueCollection into the controls, and getComponentValue reads
 * them back into one. Owner, device and section are fixed at construction.
 */
using Rennonor.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Rennonor.panel
{
    public class ComponentPool
    {
        /// <summary>
        /// Check-type strings naming the pair of values a RadioButton or CheckBox writes;
        /// _getCheckType matches them exactly.
        /// </summary>
        public static readonly string CHK_01 = "0,1";
        public static readonly string CHK_YESNO = "yes,no";
        public static readonly string CHK_ONOFF = "on,off";
        public static readonly string CHK_TRUEFALSE = "true,false";
        /// <summary>
        /// Mappings in registration order, each {paramName, objectName, objectType, checkType};
        /// every method reads them by those indexes.
        /// </summary>
        public List<string[]> pools;
        private UserControl _owner;
        private DDeviceInfo _deviceInfo;
        private string _sectionIndex;

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="owner">UI component owner</param>
        /// <param name="deviceInfo">Device Information</param>
        /// <param name="sectionIndex">CGI Section</param>
        public ComponentPool(UserControl owner, DDeviceInfo deviceInfo, string sectionIndex)
        {
            _owner = owner;     
            _deviceInfo = deviceInfo;
            _sectionIndex = sectionIndex;
            pools = new List<string[]>();
        }

        ~ComponentPool()
        {
            pools.Clear();
            pools = null;
        }

        /// <summary>
        /// Add component mapping information.
        /// </summary>
        /// <param name="paramName">CGI parameter name</param>
        /// <param name="objectName">UI object name</param>
        /// <param name="objectType">UI object type</param>
        public void add(string paramName, string objectName, string objectType, string checkType)
        {
            string[] mapping = {paramName, objectName, objectType, checkType};
            pools.Add(mapping);
        }
        public void add(string paramName, string objectName, string objectType)
        {
            // Three-argument form defaults to CHK_01, so checked controls write 1 and cleared ones
            // 0.
            add(paramName, objectName, objectType, CHK_01);
        }
        /// <summary>
        /// Set all components show or hide by CGI paramter support status.
        /// </summary>
        public void setComponentSupportStatus()
        {
            // Does nothing without device info, a command description or a section.
            if (_deviceInfo == null || _deviceInfo.NipcaCommand == null || String.IsNullOrEmpty(_sectionIndex))
            {
                return;
            }              
            foreach (string[] item in pools)
            {
                string paramName = item[0];
                string objectname = item[1];
                string objectType = item[2];
                // Unsupported parameters get their control disabled, which also keeps
                // getComponentValue from reading it.
                bool support = _deviceInfo.NipcaCommand.getReqParamSupport(_sectionIndex, paramName);
                // Searches all nested controls; when several share a name only the first is
                // touched, and a name with no match is skipped silently.
                Control[] objects = _owner.Controls.Find(objectname, true);
                if (objects.Length > 0 && objects[0] != null)
                {
                    objects[0].Enabled = support;
                    // Tag holds "True" or "False" as text, from bool.ToString.
                    objects[0].Tag = support.ToString();
                }
            }
        }
        /// <summary>
        /// Set componet text to value.
        /// </summary>
        /// <param name="paramsValue">Parameter name mapping to value</param>
        public void setComponentValue(NameValueCollection paramsValue)
        {
            if (paramsValue == null)
            {
                return;
            }
            foreach (string[] item in pools)
            {
                string paramName = item[0];
                string objectname = item[1];
                string objectType = item[2];
                Control[] objects = _owner.Controls.Find(objectname, true);
                if (objects.Length > 0 && objects[0] != null)
                {
                    // A parameter missing from paramsValue gives null, and most types then keep
                    // their current value.
                    string value = paramsValue.Get(paramName);
                    if (String.Equals(objectType, "ComboBox"))
                    {
                        // The cast follows the registered type string; a mismatch with the real
                        // control throws InvalidCastException.
                        ComboBox com = (ComboBox)objects[0];
                        if (value != null)
                        {
                            com.Text = value;
                        }
                    }
                    else if (String.Equals(objectType, "TextBox"))
                    {
                        TextBox tex = (TextBox)objects[0];
                        if (value != null)
                        {
                            tex.Text = value;
                        }

                    }
                    else if (String.Equals(objectType, "NumericUpDown"))
                    {
                        NumericUpDown num = (NumericUpDown)objects[0];
                        int intValue = 0;
                        if (value != null && DUtil.StrToInt(value, out intValue))
                        {                            
                            try
                            {
                                // Values outside the control's Minimum to Maximum are ignored,
                                // leaving the old value.
                                num.Value = intValue;
                            }
                            catch (ArgumentOutOfRangeException) { }
                        }
                    }
                    else if (String.Equals(objectType, "RadioButton"))
                    {
                        RadioButton rtn = (RadioButton)objects[0];
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Case-sensitive match on 1, true, yes or on; any other non-empty
                            // text, including "Yes", unchecks.
                            if (value.Equals("1") || value.Equals("true") || value.Equals("yes") || value.Equals("on"))
                            {
                                rtn.Checked = true;
                            }
                            else
                            {
                                rtn.Checked = false;
                            }
                        }                                              
                    }
                    else if (String.Equals(objectType, "CheckBox"))
                    {
                        CheckBox cbe = (CheckBox)objects[0];
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Same rule as the RadioButton case above.
                            if (value.Equals("1") || value.Equals("true") || value.Equals("yes") || value.Equals("on"))
                            {
                                cbe.Checked = true;
                            }
                            else
                            {
                                cbe.Checked = false;
                            }
                        }                        
                    }
                    else if (String.Equals(objectType, "DateTimePicker"))
                    {
                        DateTimePicker dtp = (DateTimePicker)objects[0];
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Only non-empty values are applied, through the control's Text.
                            dtp.Text = value;
                        }
                    }
                    else if (String.Equals(objectType, "ListBox"))
                    {
                        ListBox lb = (ListBox)objects[0];
                        // Cleared even when the value is missing, so an absent parameter empties
                        // the list; "a,,b" adds a and b, dropping the empty item.
                        lb.Items.Clear();
                        if (value != null)
                        {
                            foreach (string i in value.Split(','))
                            {
                                if (i != "")
                                {
                                    lb.Items.Add(i);
                                }
                            }
                        }

                    }
                    else if (string.Equals(objectType, "Label"))
                    {
                        Label lb = (Label)objects[0];
                        if (value != null)
                        {
                            lb.Text = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Get all format value from UI component.
        /// </summary>
        /// <returns>Completed value.</returns>
        public NameValueCollection getComponentValue()
        {
            //add default value
            NameValueCollection request = _deviceInfo.NipcaCommand.getReqHaveParamsOfDefaultValue(_sectionIndex);
            // Starts from the section's default values so parameters without a control, or with a
            // disabled one, are still present.
            return getComponentValue(request);
        }

        /// <summary>
        /// Get all format values from UI component.
        /// </summary>
        /// <param name="request">Parameter name mapping to value</param>
        /// <returns>Completed value.</returns>
        public NameValueCollection getComponentValue(NameValueCollection request)
        {
            // Writes into the given collection and returns that same instance; disabled controls
            // are skipped, so whatever request already holds for them is kept.
            foreach (string[] item in pools)
            {
                string paramName = item[0];
                string objectName = item[1];
                string objectType = item[2];
                Control[] target = _owner.Controls.Find(objectName, true);
                if (target.Length > 0 && target[0] != null)
                {
                    if (String.Equals(objectType, "ComboBox"))
                    {
                        ComboBox com = (ComboBox)target[0];
                        // An empty combo text is skipped too, unlike TextBox, which sends an empty
                        // string.
                        if (com.Enabled == true && (!string.IsNullOrEmpty(com.Text)))
                        {
                            _add(ref request, paramName, com.Text);
                        }
                    }
                    else if (String.Equals(objectType, "TextBox"))
                    {
                        TextBox txb = (TextBox)target[0];
                        if (txb.Enabled == true)
                        {
                            _add(ref request,paramName, txb.Text);
                        }
                    }
                    else if (String.Equals(objectType, "NumericUpDown"))
                    {
                        NumericUpDown num = (NumericUpDown)target[0];
                        if (num.Enabled == true)
                        {
                            // The decimal Value is written with ToString under the current
                            // culture.
                            _add(ref request, paramName, num.Value.ToString());
                        }
                    }
                    else if (String.Equals(objectType, "RadioButton"))
                    {
                        RadioButton rtn = (RadioButton)target[0];
                        if (rtn.Enabled == true)
                        {
                            string checktype = item[3];                          
                            // Uses the mapping's check type, e.g. CHK_YESNO writes yes or no.
                            _add(ref request, paramName, _getCheckType(checktype, rtn.Checked));
                        }
                    }
                    else if (String.Equals(objectType, "CheckBox"))
                    {
                        CheckBox cbe = (CheckBox)target[0];
                        if (cbe.Enabled == true)
                        {
                            string checktype = item[3];                           
                            _add(ref request, paramName, _getCheckType(checktype, cbe.Checked));
                        }
                    }
                    else if (String.Equals(objectType, "DateTimePicker"))
                    {
                        DateTimePicker dtp = (DateTimePicker)target[0];
                        if (dtp.Enabled == true)
                        {
                            _add(ref request, paramName, dtp.Text);
                        }
                    }
                    else if (String.Equals(objectType, "ListBox"))
                    {
                        ListBox lb = (ListBox)target[0];
                        if (lb.Enabled == true)
                        {
                            // Joins items with commas: a, b and c give "a,b,c"; an empty list
                            // sends an empty string.
                            string items = "";
                            foreach (string item2 in lb.Items)
                            {
                                if (string.IsNullOrEmpty(items))
                                {
                                    items = item2;
                                }
                                else
                                {
                                    items += "," + item2;
                                }
                            }
                            _add(ref request, paramName, items);
                        }
                    }
                    else if (String.Equals(objectType, "Label"))
                    {
                        Label lb = (Label)target[0];
                        if (lb.Enabled == true)
                        {
                            // Label text counts as a value, so what setComponentValue shows here
                            // is sent back unless the label is disabled.
                            _add(ref request, paramName, lb.Text);
                        }
                    }
                }
            }
            return request;
        }

        private void _add(ref NameValueCollection request, string key, string value)
        {
            // Set replaces rather than appends, so a section default is overwritten instead of
            // becoming "default,new".
            if (request.Get(key) == null)
            {
                request.Add(key, value);
            }
            else
            {
                request.Set(key, value);
            }              
        }

        private string _getCheckType(string checktype, bool isChecked)
        {
            if (CHK_01.Equals(checktype))
            {
                if (isChecked)
                {
                    return "1";
                }                
                else
                {                    
                    return "0";
                }
            }
            else if (CHK_YESNO.Equals(checktype))
            {
                if (isChecked)
                {
                    return "yes";
                }
                else
                {
                    return "no";
                }
            }
            else if (CHK_ONOFF.Equals(checktype))
            {
                if (isChecked)
                {
                    return "on";
                }
                else
                {
                    return "off";
                }                
            }
            else if (CHK_TRUEFALSE.Equals(checktype))
            {
                if (isChecked)
                {
                    return "true";
                }
                else
                {
                    return "false";
                }
            }
            // Any unrecognised check type, including null, gives "0" whether or not the control is
            // checked.
            return "0";
        }

        /// <summary>
        /// Build combobox items from the CGI parameter value list.
        /// </summary>
        public void buildAllComboBoxItems(NameValueCollection paramsValue)
        {
            if (paramsValue == null)
            {
                return;
            }
            foreach (string[] item in pools)
            {
                string paramName = item[0];
                string objectname = item[1];
                string objectType = item[2];                
                Control[] objects = _owner.Controls.Find(objectname, true);
                if (objects.Length > 0 && objects[0] != null)
                {
                    string value = paramsValue.Get(paramName);
                    // Only ComboBox mappings with a non-empty value are filled; other types are
                    // passed over.
                    if (String.Equals(objectType, "ComboBox"))
                    {
                        ComboBox com = (ComboBox)objects[0];
                        if (!String.IsNullOrEmpty(value))
                        {
                            // The parameter's value is passed as range text to
                            // PanelControl.buildComboboxRange.
                            PanelControl.buildComboboxRange(com, value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// From CGI Set Command item for build UI.
        /// </summary>
        public void buildAllComboBoxItemsFromCommand()
        {
            if (_deviceInfo == null || _deviceInfo.NipcaCommand == null || String.IsNullOrEmpty(_sectionIndex))
            {
                return;
            }
            // Names of parameters the section's command accepts; mappings whose parameter is not
            // in this list are left alone.
            List<string> listParam = _deviceInfo.NipcaCommand.getReqParamsName(_sectionIndex);
            foreach (string[] item in pools)
            {
                string paramName = item[0];
                string objectname = item[1];
                string objectType = item[2];
                Control[] objects = _owner.Controls.Find(objectname, true);
                if (objects.Length > 0 && objects[0] != null && listParam.IndexOf(paramName) > -1)
                {
                    // The parameter's data type and limitation text decide which builder fills the
                    // control.
                    string dataType = _deviceInfo.NipcaCommand.getReqParamDataType(_sectionIndex, paramName);
                    string limit = _deviceInfo.NipcaCommand.getReqParamLimitation(_sectionIndex, paramName);
                    if (String.Equals(objectType, "ComboBox"))
                    {
                        ComboBox com = (ComboBox)objects[0];
                        // Integer or "#" treats the limitation as a range; NtpOffset, Enum and
                        // String treat it as a list; any other type leaves the combo as it is.
                        if (String.Equals(dataType, "Integer") || String.Equals(dataType, "#"))
                        {
                            PanelControl.buildComboboxRange(com, limit);
                        }
                        else if (String.Equals(dataType, "NtpOffset") || String.Equals(dataType, "Enum") || String.Equals(dataType, "String"))
                        {
                            PanelControl.buildComboboxList(com, limit);
                        }
                        else if (String.Equals(dataType, "YesNo"))
                        {
                            // With no limitation the standard yes/no pair is used; a limitation
                            // replaces it as a list.
                            if (String.IsNullOrEmpty(limit))
                            {
                                PanelControl.buildComboboxYesNo(com);
                            }
                            else
                            {
                                PanelControl.buildComboboxList(com, limit);
                            }                            
                        }
                        else if (String.Equals(dataType, "OnOff"))
                        {
                            if (String.IsNullOrEmpty(limit))
                            {
                                PanelControl.buildComboboxOnOff(com);
                            }
                            else
                            {
                                PanelControl.buildComboboxList(com, limit);
                            }
                        }
                    }
                    else if (String.Equals(objectType, "NumericUpDown"))
                    {
                        NumericUpDown num = (NumericUpDown)objects[0];
                        if (String.Equals(dataType, "Integer") || String.Equals(dataType, "#"))
                        {
                            // A NumericUpDown gets a range only for integer types with a
                            // limitation; otherwise its current bounds stay.
                            if (!String.IsNullOrEmpty(limit))
                            {
                                PanelControl.buildNumUpDownRange(num, limit);
                            }
                        }
                    }
                }
            }
        }
    }
}
