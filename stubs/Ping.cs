// Stand-in for Unity's Ping: a real ICMP echo through System.Net.NetworkInformation.
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Ping
    {
        System.Net.NetworkInformation.Ping sender;
        Task<PingReply> reply;

        public Ping(string address)
        {
            try
            {
                sender = new System.Net.NetworkInformation.Ping();
                reply = sender.SendPingAsync(address, 1000);
                // The host runs game time faster than the clock, so the answer is awaited here (at
                // most 2 s): what a check reads then depends on the address, not the host's speed.
                reply.Wait(2000);
            }
            catch (System.Exception)
            {
                reply = null;
            }
        }

        // True once the reply or the failure has come back.
        public bool isDone => reply == null || reply.IsCompleted;

        // Round-trip milliseconds on success, else -1 (also -1 until done).
        public int time
        {
            get
            {
                if (reply == null || !reply.IsCompletedSuccessfully)
                {
                    return -1;
                }
                PingReply r = reply.Result;
                return r.Status == IPStatus.Success ? (int)r.RoundtripTime : -1;
            }
        }

        public void DestroyPing()
        {
            if (sender != null)
            {
                sender.Dispose();
                sender = null;
            }
        }
    }
}
