/*
 * Loads a per-device JSON support table, checks that it matches the device, and pushes its
 * section, command and parameter support flags and its timezone list into a nipca_command.
 * LoadingSupportTable builds the file name from the device's model, hardware and firmware
 * versions, reads and parses the file, and hands the root object to _parseSupportTable, which goes
 * one level deeper per nested object. At the root it compares version fields with the device, at
 * the next level it treats section 8.1 as a timezone table, and below that each object becomes a
 * SupportTable routed by section name. TimezoneTable splits semicolon-separated strings into
 * arrays that are read in parallel by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.IO;
using Rennonor.Utilities;
using System.Windows.Forms;

namespace Rennonor.nipca
{
    /// <summary>
    /// Holds the timezone lists of one table. Each setter keeps the raw string and also splits it
    /// on ';' into the matching _ary field, so assigning "a;b" gives two entries and assigning null
    /// leaves the array null.
    /// </summary>
    public class TimezoneTable
    {
        private string _gmt;
        private string _id;
        private string _zone;

        public string gmt {
            get { return _gmt; }
            set { _splitParameter(value, out _gmt, out gmt_ary); }
        }
        public string id {
            get { return _id; }
            set { _splitParameter(value, out _id, out id_ary); }
        }
        public string zone {
            get { return _zone; }
            set { _splitParameter(value, out _zone, out zone_ary); }
        }
        /// <summary>
        /// Filled only through the setters above. _setSupportTimezone indexes gmt_ary and zone_ary
        /// by the positions of id_ary, so the three lists are expected to have the same count.
        /// </summary>
        public string[] gmt_ary;
        public string[] id_ary;
        public string[] zone_ary;

        /// <summary>
        /// An empty string yields a one-element array holding an empty string, since Split always
        /// returns at least one element.
        /// </summary>
        private void  _splitParameter(string inValue, out string param, out string[] param_ary)
        {
            param = inValue;
            if (inValue != null)
                { param_ary = inValue.Split(';'); }
            else
                param_ary = null;
        
        }
    }

    /// <summary>
    /// Keeps the device info and command object from the last LoadingSupportTable call. The private
    /// helpers read both, so they only work after that call has stored them.
    /// </summary>
    class NipcaSupportTable
    {
        nipca_command _nipca =null ;
        DDeviceInfo _devinfo = null;

        /// <summary>
        /// Set by each load to the name built from the device, even when the file then turns out to
        /// be missing.
        /// </summary>
        public string SupportTableFileName { get;set;}

        public NSTStatus LoadingSupportTable(DDeviceInfo devinfo, nipca_command nipca)
        {
            _nipca = nipca;
            _devinfo = devinfo;
            // An empty hardware version becomes "A" in the file name, and the root check applies
            // the same default so the two agree. For model "cam", hardware "" and firmware "1.10"
            // the name is "CAM_A_v1.10.json".
            string hw = devinfo.HwVersion.ToUpper();
            if (string.IsNullOrEmpty(hw))
                hw = "A";

            SupportTableFileName = string.Format("{0}_{1}_v{2}.json",
                devinfo.ModelName.ToUpper(), hw, devinfo.FwVersion.ToUpper());

            DNT dnt = new DNT();
            string support_path = dnt.getSupportTablePath() + "\\" + SupportTableFileName;

            // A missing file is reported as FILE_NOT_EXIST before anything is read or pushed to
            // the command.
            if (File.Exists(support_path) == false)
                return NSTStatus.FILE_NOT_EXIST;

            string json;
            JObject root;

            using (StreamReader reader = new StreamReader(support_path))
            {
                json = reader.ReadToEnd();
            }

            root = JObject.Parse(json);
            // Parsing starts at the ROOT level with an empty section name, and whatever status it
            // returns is the result of the load.
            return _parseSupportTable("", root, NSTLevel.ROOT, "");
        }

        /// <summary>
        /// Walks the properties in file order. An object-valued property recurses one level deeper
        /// with its own name as stuffName, and any failure below is collapsed to ERROR.
        /// </summary>
        private NSTStatus _parseSupportTable(string stuffName, JObject stuffs, NSTLevel level, string tab)
        {
            NSTStatus status = NSTStatus.OK;
            // Settings are pushed to the command as sections are met. Sections that come before a
            // mismatching version field at the root have therefore already been applied when
            // VER_ERROR is returned.
            foreach (JProperty prop in stuffs.Properties())
            {
                if (prop.Value is JObject)
                {
                  
                    JObject child = (JObject)prop.Value;
                    if (_parseSupportTable(prop.Name, child, level + 1, tab + " ") != NSTStatus.OK)
                        return NSTStatus.ERROR;
                }
                else if (level == NSTLevel.ROOT)
                {
                    // Root scalars are compared with the device values as given, not upper-cased,
                    // so the stored text must match the device exactly. Any other root scalar is
                    // ignored.
                    if (string.Equals(prop.Name, "nipca_version"))
                    {
                        string dev_nipcaver = prop.Value.ToString();
                        if (!string.Equals(dev_nipcaver, _devinfo.NipcaVersion))
                            return NSTStatus.VER_ERROR;
                    }
                    if (string.Equals(prop.Name, "model"))
                    {
                        string dev_model = prop.Value.ToString();
                        if (!string.Equals(dev_model, _devinfo.ModelName))
                            return NSTStatus.VER_ERROR;
                    }
                    if (string.Equals(prop.Name, "hardware_version"))
                    {
                        string dev_hwver = prop.Value.ToString();
                        string hw = _devinfo.HwVersion;
                        if (string.IsNullOrEmpty(hw))
                            hw = "A";
                        if (!string.Equals(dev_hwver, hw))
                            return NSTStatus.VER_ERROR;                    
                    }
                    if (string.Equals(prop.Name, "firmware_version"))
                    {
                        string dev_fwver = prop.Value.ToString();
                        if (!string.Equals(dev_fwver, _devinfo.FwVersion))
                            return NSTStatus.VER_ERROR;
                    }
                }
                else if (level == NSTLevel.SECTION)
                {
                    // Only section 8.1 is handled at this level. Its first scalar property
                    // triggers reading gmt, id and zone from the whole object through dynamic
                    // access, and the break stops the loop so the object is applied once.
                    if (string.Equals(stuffName, "8.1"))
                    {
                        dynamic stuffs2 = stuffs;
                        TimezoneTable timezone = new TimezoneTable
                        {
                            gmt = stuffs2.gmt,
                            id = stuffs2.id,
                            zone = stuffs2.zone
                        };
                        if (!_setSupportTimezone(timezone))
                        {
                            return NSTStatus.ERROR;
                        }

                        break;
                    }
                }
                else if (level == NSTLevel.PARAMS)
                {
                    // The first scalar property causes the whole object to be read into a
                    // SupportTable by dynamic member access. stuffName is the enclosing object's
                    // name and serves as the section key. The break keeps the same object from
                    // being applied once per property.
                    dynamic stuffs2 = stuffs;
                    SupportTable support = new SupportTable
                    {
                        cgi_support = stuffs2.cgi_support,
                        parameter_items = stuffs2.parameter_items,
                        parameter_limitation = stuffs2.parameter_limitation,
                        parameter_support = stuffs2.parameter_support,
                        response_items = stuffs2.response_items,
                        response_limitation = stuffs2.response_limitation,
                        response_support = stuffs2.response_support
                    };

                    if (!_setSupportParameter(stuffName, support))
                    {
                        return NSTStatus.ERROR;
                    }

                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// Used for section 4.1.7. It sets the section flag, then marks each parameter item's
        /// support by its 1-based position, ignoring item names and limitations. A value of "1"
        /// maps to "yes" and anything else to "no", so support "1;0" gives command 1 "yes" and
        /// command 2 "no".
        /// </summary>
        private bool _setCommandSupport(string section, SupportTable supporttable)
        {
            string support = string.Equals(supporttable.cgi_support, "1") ? "yes" : "no";
            _nipca.setSectionSupport(section, support);

            if(supporttable.parameter_items_ary != null)
            {
                for(int i = 0; i < supporttable.parameter_items_ary.Length; i++)
                {
                    support = string.Equals(supporttable.parameter_support_ary[i], "1") ? "yes" : "no";
                    _nipca.setCommandSupport(section, i+1, support);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the section flag, then registers every parameter item under both request and
        /// response with its limitation and flag, then adds the response-only items. The item,
        /// limitation and support arrays are read at the same index. The only caller passes id 0.
        /// </summary>
        private bool _setSupportParameter(string section, int id, SupportTable supporttable)
        {
            string support = string.Equals(supporttable.cgi_support, "1") ? "yes" : "no";
            _nipca.setSectionSupport(section, support);

            if (supporttable.parameter_items_ary != null)
            {
                for (int i = 0; i < supporttable.parameter_items_ary.Length; i++)
                {
                    support = string.Equals(supporttable.parameter_support_ary[i], "1") ? "yes" : "no";
                    _nipca.setCommandParamSupport(section, id, "request", supporttable.parameter_items_ary[i],
                        supporttable.parameter_limitation_ary[i], support);
                    _nipca.setCommandParamSupport(section, id, "response", supporttable.parameter_items_ary[i],
                        supporttable.parameter_limitation_ary[i], support);
                }
            }
            if (supporttable.response_items_ary != null)
            {
                for (int i = 0; i < supporttable.response_items_ary.Length; i++)
                {
                    support = string.Equals(supporttable.response_support_ary[i], "1") ? "yes" : "no";
                    _nipca.setCommandParamSupport(section, id, "response", supporttable.response_items_ary[i],
                        supporttable.response_limitation_ary[i], support);
                }
            }

            return true;
        }

        /// <summary>
        /// Routes by section name. Section 4.1.7 uses per-command flags, 3.5.7 and 3.5.8 have their
        /// item names rewritten first, and every other section goes straight to parameter
        /// registration.
        /// </summary>
        private bool _setSupportParameter(string section, SupportTable supporttable)
        {
            if (string.Equals(section, "4.1.7"))
            {
                return _setCommandSupport(section, supporttable);
            }
            if (string.Equals(section, "3.5.7") || string.Equals(section, "3.5.8"))
            {
                // The rewrite has to run before registration, because registration reads the item
                // arrays that the rewrite replaces.
                _transAlarmOutAction(section, ref supporttable);
                return _setSupportParameter(section, 0, supporttable);
            }
            return _setSupportParameter(section, 0, supporttable);
        }

        /// <summary>
        /// Rewrites alarm-output item names in place, using the response lists for 3.5.7 and the
        /// parameter lists for 3.5.8. Response items "enable;byIn1;byIn2" with support "1;1;0"
        /// become "toOut$;out$ByIn#" with support "1;1". Names not listed pass through unchanged, a
        /// list that was never set is left alone, and the method always returns true.
        /// </summary>
        private bool _transAlarmOutAction(string section, ref SupportTable supporttable)
        {
            StringBuilder items = new StringBuilder();
            // The limitation and support entries of a dropped item are dropped with it.
            StringBuilder limitations = new StringBuilder();
            StringBuilder supports = new StringBuilder();
            if (string.Equals(section, "3.5.7"))
            {
                if (supporttable.response_items_ary == null)
                    return true;

                for (int i = 0; i < supporttable.response_items_ary.Length; i++)
                {
                    string item = supporttable.response_items_ary[i];
                    if (string.Equals(item, "enable"))
                        item = "toOut$";
                    else if (string.Equals(item, "byMotion"))
                        item = "out$ByMotion";
                    else if (string.Equals(item, "bySound"))
                        item = "out$bySound";
                    else if (string.Equals(item, "byPeriodic"))
                        item = "out$byPeriodic";
                    else if (string.Equals(item, "bySystemBoot"))
                        item = "out$bySystemBoot";
                    else if (string.Equals(item, "byNetworkLost"))
                        item = "out$byNetworkLost";
                    else if (string.Equals(item, "byIn1"))
                        item = "out$ByIn#";
                    else if (string.Equals(item, "byIn2"))
                        continue;
                    else if (string.Equals(item, "byIn#"))
                        item = "out$ByIn#";

                    items.Append(item + ";");
                    limitations.Append(supporttable.response_limitation_ary[i] + ";");
                    supports.Append(supporttable.response_support_ary[i] + ";");
                }
                // The joined strings are assigned back through the string members, so the
                // registration that follows sees the rewritten lists.
                supporttable.response_items = _trimLastSeparator(items);
                supporttable.response_limitation = _trimLastSeparator(limitations);
                supporttable.response_support = _trimLastSeparator(supports);
            }
            else if (string.Equals(section, "3.5.8"))
            {
                if (supporttable.parameter_items_ary == null)
                    return true;

                for (int i = 0; i < supporttable.parameter_items_ary.Length; i++)
                {
                    string item = supporttable.parameter_items_ary[i];
                    if (string.Equals(item, "out1ByIn1"))
                        item = "out$ByIn#";
                    else if (string.Equals(item, "out1ByIn2"))
                        continue;

                    items.Append(item + ";");
                    limitations.Append(supporttable.parameter_limitation_ary[i] + ";");
                    supports.Append(supporttable.parameter_support_ary[i] + ";");
                }
                supporttable.parameter_items = _trimLastSeparator(items);
                supporttable.parameter_limitation = _trimLastSeparator(limitations);
                supporttable.parameter_support = _trimLastSeparator(supports);
            }
            return true;
        }

        /// <summary>
        /// Trims the trailing ';'. If no item survived, the result is an empty string.
        /// </summary>
        private static string _trimLastSeparator(StringBuilder list)
        {
            // For "a;b;" it returns "a;b".
            return list.Length > 0 ? list.ToString(0, list.Length - 1) : "";
        }

        /// <summary>
        /// Pairs each id with the gmt and zone at the same index into three-element arrays ordered
        /// id, gmt, zone. A null id list yields an empty list. The command's result is returned
        /// as-is and decides whether parsing reports ERROR.
        /// </summary>
        private bool _setSupportTimezone(TimezoneTable timezone)
        {
            List<string[]> idzone = new List<string[]>();
            for (int i = 0; timezone.id_ary != null && i < timezone.id_ary.GetLength(0); i++)
            {
                string[] temp = new string[3];
                temp[0] = timezone.id_ary[i];
                temp[1] = timezone.gmt_ary[i];
                temp[2] = timezone.zone_ary[i];
                idzone.Add(temp);
            }
            return _nipca.setTimezoneTable(idzone);
        }
    }
}
