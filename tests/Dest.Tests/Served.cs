/*
 * Runs a small HTTP file server on loopback for tests. The constructor finds a free port, starts
 * an HttpListener on it and hands requests to a background thread. Serve records each requested
 * name under the lock that Requests and AllRequests also take, so tests can read counts while
 * requests arrive. Dispose closes the listener, which ends that thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Dest.Tests
{
    /// <summary>
    /// Files served over HTTP from 127.0.0.1 at a free port, by name: each GET is counted; a name
    /// not among Files is 404, and one in FailFirst fails its first requests with 500.
    /// </summary>
    public sealed class Served : IDisposable
    {
        public readonly string Url;
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, int> FailFirst = new Dictionary<string, int>();
        readonly List<string> requests = new List<string>();
        readonly HttpListener listener = new HttpListener();

        public Served()
        {
            // Port 0 lets the OS choose a free port. It is released at once so the HttpListener
            // can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Requests(string name)
        {
            lock (requests)
            {
                return requests.Count(r => r == name);
            }
        }

        public int AllRequests
        {
            get { lock (requests) { return requests.Count; } }
        }

        /// <summary>
        /// A model bundle as the server keeps it: AES (ECB, PKCS7) with the client's key, padded
        /// with zero bytes to 32, as AESEncryption decrypts it.
        /// </summary>
        public static byte[] Encrypt(byte[] plain)
        {
            byte[] key = new byte[32];
            byte[] keyText = Encoding.UTF8.GetBytes(ShareMethods.key_3D);
            // Longer key text is cut to 32 bytes, and shorter text leaves the remaining bytes
            // zero.
            Array.Copy(keyText, key, System.Math.Min(keyText.Length, key.Length));
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.EncryptEcb(plain, PaddingMode.PKCS7);
            }
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Once Dispose closes the listener, GetContext throws, and this return ends
                    // the thread.
                    return;
                }
                // The name is the path without its leading slash, so ".../sofa.png" is counted as
                // "sofa.png".
                string name = context.Request.Url.AbsolutePath.TrimStart('/');
                byte[] body = null;
                lock (requests)
                {
                    requests.Add(name);
                    // With FailFirst["x"] = 2, the first two requests get 500 (2→1, 1→0). The
                    // third sees 0, so it is served, and the counter keeps falling below zero.
                    if (FailFirst.ContainsKey(name) && FailFirst[name]-- > 0)
                    {
                        context.Response.StatusCode = 500;
                    }
                    else if (!Files.TryGetValue(name, out body))
                    {
                        context.Response.StatusCode = 404;
                    }
                }
                // On 500 or 404 the body stays null, so Close sends only the status.
                if (body != null)
                {
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
