// Stand-in plumbing for the remote HTTP services the game calls (the time server and the account
// server): a small HttpListener on 127.0.0.1 that the WWW host-name map points the code's fixed
// host names at.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace BattleCat.Servers
{
    public abstract class LocalHttpServer : IDisposable
    {
        HttpListener m_pListener;

        public int Port { get; private set; }

        /// <summary>Binds http://127.0.0.1:port/ (port 0 = a free port) and starts serving.</summary>
        protected void Begin(int port)
        {
            for (int nTry = 0; ; nTry++)
            {
                int nPort = port != 0 ? port : FreePort();
                HttpListener pListener = new HttpListener();
                pListener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
                try
                {
                    pListener.Start();
                }
                catch (HttpListenerException)
                {
                    // A free port can be taken between the probe and the bind; try another.
                    if (port != 0 || nTry >= 5) throw;
                    continue;
                }
                m_pListener = pListener;
                Port = nPort;
                break;
            }
            Task.Run(Serve);
        }

        static int FreePort()
        {
            TcpListener pProbe = new TcpListener(IPAddress.Loopback, 0);
            pProbe.Start();
            int nPort = ((IPEndPoint)pProbe.LocalEndpoint).Port;
            pProbe.Stop();
            return nPort;
        }

        async Task Serve()
        {
            while (m_pListener != null && m_pListener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await m_pListener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                int nStatus = 200;
                string szBody;
                try
                {
                    string szRequest;
                    using (var reader = new System.IO.StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        szRequest = reader.ReadToEnd();
                    szBody = Answer(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, szRequest);
                    if (szBody == null)
                    {
                        nStatus = 404;
                        szBody = "not found";
                    }
                }
                catch (Exception e)
                {
                    nStatus = 500;
                    szBody = e.Message;
                }

                try
                {
                    byte[] data = Encoding.UTF8.GetBytes(szBody);
                    ctx.Response.StatusCode = nStatus;
                    ctx.Response.ContentType = "text/plain; charset=utf-8";
                    ctx.Response.ContentLength64 = data.Length;
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>The response body for a request, or null for 404.</summary>
        protected abstract string Answer(string method, string path, string body);

        public void Stop()
        {
            HttpListener pListener = m_pListener;
            m_pListener = null;
            if (pListener != null)
                pListener.Close();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
