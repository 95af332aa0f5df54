// Stands in for the time server of GameTimer.TIME_SERVER (and TimeSynchronizer.url):
// GET /etc/v1/utctime answers the current UTC time in milliseconds since 1970 as plain text.
using System;

namespace BattleCat.Servers
{
    public class TimeServer : LocalHttpServer
    {
        public static TimeServer Start(int port = 0)
        {
            TimeServer pServer = new TimeServer();
            pServer.Begin(port);
            return pServer;
        }

        protected override string Answer(string method, string path, string body)
        {
            if (path != "/etc/v1/utctime")
                return null;
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }
    }
}
