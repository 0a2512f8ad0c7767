// Stand-in for the retailer's sign-in web service that LoginManager posts to: it always refuses.
// Plain HTTP/1.1 on 127.0.0.1 only, whatever Host header the request names (a mapped host keeps its name).
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns
{
    public static class SignInStandIn
    {
        static TcpListener listener;
        internal static string lastRequest; // the body of the last request, as posted
        static readonly string[] fields = { "CustomerId", "EmailAddress", "PasswordHash", "DeviceId", "Language", "OperatingSystem", "DeviceModel" };

        public static void Start(int port)
        {
            Stop();
            var l = listener = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await l.AcceptTcpClientAsync().ConfigureAwait(false); }
                    catch (Exception) { return; }
                    _ = Task.Run(() =>
                    {
                        using (client)
                            try { Serve(client.GetStream()); } catch (Exception) { }
                    });
                }
            });
        }

        public static void Stop()
        {
            listener?.Stop();
            listener = null;
        }

        static void Serve(NetworkStream stream)
        {
            stream.ReadTimeout = 10000;
            var head = new StringBuilder();
            while (head.Length < 65536 && !head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0) return;
                head.Append((char)b);
            }
            var length = Regex.Match(head.ToString(), @"^Content-Length:\s*(\d{1,7})\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            var body = new byte[length.Success ? int.Parse(length.Groups[1].Value) : 0];
            for (int n = 0, r; n < body.Length; n += r)
                if ((r = stream.Read(body, n, body.Length - n)) <= 0) return;
            lastRequest = Encoding.UTF8.GetString(body);
            // Every request gets status 200 and Success false; only Message differs, naming the
            // sign-in refused when the JSON object has all seven fields and an integer CustomerId,
            // and invalid otherwise.
            var reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Success = false, Message = Answer(body) }));
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n"));
            stream.Write(reply);
        }

        static string Answer(byte[] body)
        {
            try
            {
                if (JToken.Parse(Encoding.UTF8.GetString(body)) is JObject o && fields.All(f => o[f] != null) && o["CustomerId"].Type == JTokenType.Integer)
                    return "sign-in refused: this is a stand-in service";
            }
            catch (JsonException) { }
            return "invalid request";
        }
    }
}
