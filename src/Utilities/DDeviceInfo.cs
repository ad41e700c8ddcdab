using System.Collections.Specialized;
using Rennonor.nipca;

namespace Rennonor.Utilities
{
    /// <summary>
    /// What the program knows of the connected device. NipcaCommand holds the command definitions
    /// of the device's NIPCA version and is reopened when that version changes.
    /// </summary>
    public class DDeviceInfo
    {
        private nipca_command _nipcaCommand;
        private string _nipcaCommandVersion;

        public string Host { get; set; }
        public string Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ModelName { get; set; }
        public string HwVersion { get; set; }
        public string FwVersion { get; set; }
        public string NipcaVersion { get; set; }
        public DNT ConfigFile { get; set; }
        public DDiscoveryPacket DiscoveryPacket { get; set; }
        public DAuthentication DcsAuth { get; set; }
        public NameValueCollection NipcaDeviceBasicInfo { get; set; }

        public int NipcaVer
        {
            get { return nipca_manager.getNipcaVersionInt(NipcaVersion); }
        }

        /// <summary>
        /// Null when the definitions of the version cannot be opened.
        /// </summary>
        public nipca_command NipcaCommand
        {
            get
            {
                if (!string.Equals(_nipcaCommandVersion, NipcaVersion ?? ""))
                {
                    nipca_command command = new nipca_command();
                    _nipcaCommand = command.open(NipcaVersion) ? command : null;
                    _nipcaCommandVersion = NipcaVersion ?? "";
                }
                return _nipcaCommand;
            }
        }
    }
}
