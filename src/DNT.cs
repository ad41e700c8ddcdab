/*
 * Reads and writes the program's settings as name=value lines in dnt.cfg in the application's base
 * directory. LoadConfigFile parses the whole file with DUtil.ParseNameValue when it exists and
 * then fills all seven properties, taking a fixed default for each key the collection lacks, so a
 * missing file gives all defaults. SaveConfigFile writes the seven properties back in one pass and
 * replaces the file. Booleans are spelled yes or no, so a later load reads them back the same way.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using Rennonor.Utilities;

namespace Rennonor
{
    /// <summary>
    /// The settings file: plain name=value lines with CRLF, kept beside the program. A missing
    /// file or key gives the values the main form's designer shows.
    /// </summary>
    public class DNT
    {
        private static readonly string CONFIG_FILE_NAME = "dnt.cfg";

        public string Host { get; set; }
        public string Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool HttpAuthBasic { get; set; }
        public bool HttpAuthDigest { get; set; }
        public bool HttpAuthDcs { get; set; }

        /// <summary>
        /// Built from the application's base directory rather than the working directory, so the
        /// same file is found however the program is started.
        /// </summary>
        private string _getConfigFilePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CONFIG_FILE_NAME);
        }

        public string getSupportTablePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportTable");
        }

        public void LoadConfigFile()
        {
            NameValueCollection config = new NameValueCollection();
            if (File.Exists(_getConfigFilePath()))
            {
                config = DUtil.ParseNameValue(File.ReadAllText(_getConfigFilePath()));
            }
            // Get returns null for an absent key, and only then does the default apply.
            Host = config.Get("Host") ?? "192.168.0.100";
            Port = config.Get("Port") ?? "80";
            UserName = config.Get("UserName") ?? "admin";
            Password = config.Get("Password") ?? "";
            HttpAuthBasic = DUtil.YesNoToBool(config.Get("HttpAuthBasic") ?? "yes");
            HttpAuthDigest = DUtil.YesNoToBool(config.Get("HttpAuthDigest") ?? "yes");
            HttpAuthDcs = DUtil.YesNoToBool(config.Get("HttpAuthDcs") ?? "no");
        }

        public void SaveConfigFile()
        {
            StringBuilder config = new StringBuilder();
            config.Append("Host=" + Host + "\r\n");
            config.Append("Port=" + Port + "\r\n");
            config.Append("UserName=" + UserName + "\r\n");
            config.Append("Password=" + Password + "\r\n");
            config.Append("HttpAuthBasic=" + (HttpAuthBasic ? "yes" : "no") + "\r\n");
            config.Append("HttpAuthDigest=" + (HttpAuthDigest ? "yes" : "no") + "\r\n");
            config.Append("HttpAuthDcs=" + (HttpAuthDcs ? "yes" : "no") + "\r\n");
            File.WriteAllText(_getConfigFilePath(), config.ToString());
        }
    }
}
