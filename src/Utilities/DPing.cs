/*
 * Sends one ICMP echo with a 32-byte payload and the do-not-fragment flag, returning true only on
 * a successful reply.
 */
using System.Net.NetworkInformation;
using System.Text;


namespace Rennonor.Utilities {
    class DPing {
        public static bool ping(string ipaddress, int timeout = 3) {
            PingOptions op = new PingOptions();
            op.DontFragment = true;
            string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] bytes = Encoding.ASCII.GetBytes(data);

            // timeout is in seconds; Ping.Send takes milliseconds.
            using (Ping ping = new Ping()) {
                PingReply reply = ping.Send(ipaddress, timeout * 1000, bytes, op);

                // Any reply status other than Success, including TimedOut, yields false.
                if (reply.Status == IPStatus.Success) {
                    return true;
                }
            }
            return false;
        }
    }
}
