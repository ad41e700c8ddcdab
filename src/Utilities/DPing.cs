using System.Net.NetworkInformation;
using System.Text;


namespace Rennonor.utilities {
    class DPing {
        public static bool ping(string ipaddress, int timeout = 3) {
            PingOptions op = new PingOptions();
            op.DontFragment = true;
            string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] bytes = Encoding.ASCII.GetBytes(data);

            Ping ping = new Ping();
            PingReply reply = ping.Send(ipaddress, timeout, bytes, op);

            if (reply.Status == IPStatus.Success) {
                return true;
            }
            return false;
        }
    }
}
