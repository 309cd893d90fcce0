/*
 * Checks that one UDP rate packet sent to the local Broadcast server updates INFY's last traded
 * price and an open position's MTM. Day.Start builds the database and the program's state once per
 * run. The asserts fit a long position of 10: MTM moves from -1000 at 1400 to -500 at 1450.
 */
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RMS.Global;
using RMS.Rate;
using RMS.Trades;
using Xunit;

namespace RMS.Core.Tests
{
    public class BroadcastTests
    {
        [Fact]
        public void RatePacketChangesLtpAndMtm()
        {
            Day.Start();
            new NSEEQTrade(Day.Line("5001,11,INFY,EQ,INFOSYS,RL,RL,1500.00,12345,1,1,10,1500.00,1,B001,TR1,N,,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O1,,11 Dec 2026 09:59:00,111111111111"));
            var pos = Variables.cEQNETPosition.Values.Single(p => p.Client == "B001");
            Assert.Equal(-1000, pos.MTM);

            Broadcast b = new Broadcast();
            Assert.True(b.StartServer("127.0.0.1", 17001));
            try
            {
                // Token 1594 in the packet is INFY, per Day.Infy.
                byte[] packet = Encoding.ASCII.GetBytes("NSEEQ$1594$1450.00$100$$10:01:00$0$145000");
                using (UdpClient u = new UdpClient())
                    u.Send(packet, packet.Length, "127.0.0.1", 17001);
                // Polls at most 50 times, 100 ms apart (about 5 s), and stops as soon as the
                // position sees 1450.
                for (int i = 0; i < 50 && pos.Ltp != 1450; i++)
                    Thread.Sleep(100);
                Assert.Equal(1450, Day.Infy.Ltp);
                Assert.Equal(1450, pos.Ltp);
                Assert.Equal(-500, pos.MTM);
            }
            finally
            {
                // The server is closed in finally so the port is released even when an assert
                // fails.
                b.Close();
            }
        }
    }
}
