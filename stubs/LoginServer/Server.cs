// A plain stand-in for the game's login server: the game code calls fixed host names, which reach
// this server through the standard proxy setting (http_proxy=http://127.0.0.1:PORT). It listens on
// 127.0.0.1 only, speaks plain HTTP/1.1 (GET, Connection: close) over a TcpListener, and answers
// every request from that request's own fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace LoginServer
{
    public sealed class Server : IDisposable
    {
        readonly TcpListener listener;
        readonly Thread acceptThread;
        volatile bool stopped;
        int answered;

        public int Port { get; }
        public int GamePort { get; }
        // How many requests have been answered so far.
        public int RequestCount { get { return answered; } }

        Server(int port, int gamePort)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            GamePort = gamePort;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "LoginServer" };
            acceptThread.Start();
        }

        // Starts listening on 127.0.0.1:port (0 picks a free port).
        public static Server Start(int port, int gamePort = 9250)
        {
            return new Server(port, gamePort);
        }

        public void Stop()
        {
            if (stopped) return;
            stopped = true;
            listener.Stop();
            acceptThread.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return; // stopped
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII, false, 4096, true);
                    string requestLine = reader.ReadLine();
                    if (string.IsNullOrEmpty(requestLine)) return;
                    string host = "";
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0 && line.Substring(0, colon).Trim().Equals("Host", StringComparison.OrdinalIgnoreCase))
                            host = line.Substring(colon + 1).Trim();
                    }

                    string[] parts = requestLine.Split(' ');
                    string method = parts[0];
                    string target = parts.Length > 1 ? parts[1] : "/";
                    // A proxied request carries the absolute URI; a direct one only the path.
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    {
                        string rest = target.Substring(7);
                        int slash = rest.IndexOf('/');
                        host = slash < 0 ? rest : rest.Substring(0, slash);
                        target = slash < 0 ? "/" : rest.Substring(slash);
                    }
                    int q = target.IndexOf('?');
                    string path = q < 0 ? target : target.Substring(0, q);
                    string query = q < 0 ? "" : target.Substring(q + 1);
                    Console.WriteLine(method + " " + host + " " + path + " " + query);

                    int status;
                    string body;
                    if (method != "GET")
                    {
                        status = 405;
                        body = "";
                    }
                    else
                    {
                        Handle(path, ParseQuery(query), out status, out body);
                    }
                    WriteResponse(stream, status, body);
                    Interlocked.Increment(ref answered);
                }
                catch (Exception e)
                {
                    Console.WriteLine("LoginServer: " + e.Message);
                }
            }
        }

        static void WriteResponse(Stream stream, int status, string body)
        {
            byte[] content = Encoding.UTF8.GetBytes(body);
            string reason = status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 404 ? "Not Found" : "Method Not Allowed";
            string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
                + "Content-Type: text/plain; charset=utf-8\r\n"
                + "Content-Length: " + content.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }

        // Query fields in order, decoded; for a repeated key the first value wins.
        static List<KeyValuePair<string, string>> ParseQuery(string query)
        {
            var fields = new List<KeyValuePair<string, string>>();
            foreach (string part in query.Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
                string value = eq < 0 ? "" : Uri.UnescapeDataString(part.Substring(eq + 1));
                if (!fields.Any(f => f.Key == key))
                    fields.Add(new KeyValuePair<string, string>(key, value));
            }
            return fields;
        }

        static string Field(List<KeyValuePair<string, string>> fields, string key)
        {
            foreach (var f in fields)
                if (f.Key == key) return f.Value;
            return null;
        }

        static readonly Regex LoginPath = new Regex(@"^(/app(_dev)?\.php)?/api/fish/simplified/([^/]+)/phone/login$");
        static readonly Regex AliSignPath = new Regex(@"^(/app(_dev)?\.php)?/api/fish/simplified/ali/pay/sign$");
        static readonly Regex UnionSignPath = new Regex(@"/sq/union/sdk/pay/sign$");
        static readonly Regex HuaweiSignPath = new Regex(@"^(/app(_dev)?\.php)?/api/fish/simplified/huawei/pay/login$");
        static readonly Regex LoginApiPath = new Regex(@"^(/app(_dev)?\.php)?/api/lieyu/simplified/ios/loginApi$");

        void Handle(string path, List<KeyValuePair<string, string>> fields, out int status, out string body)
        {
            status = 200;
            body = "";
            Match m;
            if (AliSignPath.IsMatch(path) || HuaweiSignPath.IsMatch(path))
            {
                body = Md5(Field(fields, "content") ?? "");
            }
            else if (UnionSignPath.IsMatch(path))
            {
                string signed = string.Join("&", fields.OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Key + "=" + f.Value));
                body = Md5(signed) + "|" + DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            else if ((m = LoginPath.Match(path)).Success)
            {
                body = ChannelLogin(m.Groups[3].Value, fields);
            }
            else if (LoginApiPath.IsMatch(path))
            {
                string platId = Field(fields, "platId");
                if (string.IsNullOrEmpty(platId) || string.IsNullOrEmpty(Field(fields, "appVersion"))
                    || string.IsNullOrEmpty(Field(fields, "time")) || string.IsNullOrEmpty(Field(fields, "sign")))
                {
                    status = 400;
                    return;
                }
                body = Pairs(
                    "login_api", "http://login.fishgame.example/app.php/api/fish/simplified/plat" + platId + "/phone/login",
                    "server_id", platId);
            }
            else if (path == "/node")
            {
                Console.WriteLine("node report: " + string.Join(" ", fields.Select(f => f.Key + "=" + f.Value)));
                body = "ok";
            }
            else
            {
                status = 404;
            }
        }

        string ChannelLogin(string channel, List<KeyValuePair<string, string>> fields)
        {
            if (channel == "iqiyi" && string.IsNullOrEmpty(Field(fields, "sign")))
                return "";
            // The user id is whichever id field the channel sends.
            string user = new[] { "uid", "playerId", "ssoid", "token", "oauthToken", "vkey", "accessToken" }
                .Select(k => Field(fields, k)).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
            return Pairs(
                "qid", channel + "_" + user,
                "serverid", Field(fields, "serverid") ?? "",
                "serverip", "127.0.0.1",
                "port", GamePort.ToString(),
                "pt", channel,
                "sso", Md5("sso:" + channel + ":" + user),
                "person", Md5("person:" + channel + ":" + user),
                "checktype", "1",
                "accountId", Md5("account:" + user).Substring(0, 16),
                "logoutRecord", "http://127.0.0.1:" + Port + "/node");
        }

        // Flat pairs as the game's reader reads them: 'key':'value' joined with ',', no braces (the
        // reader takes the last value up to the final character). A value cannot hold ',' or '\'',
        // so those are dropped.
        static string Pairs(params string[] kv)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < kv.Length; i += 2)
            {
                if (i > 0) sb.Append(',');
                string value = kv[i + 1].Replace(",", "").Replace("'", "");
                sb.Append('\'').Append(kv[i]).Append("':'").Append(value).Append('\'');
            }
            return sb.ToString();
        }

        static string Md5(string s)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
        }
    }
}
