// A plain stand-in for the game's login server: the game code calls fixed host names, which reach
// this server through the standard proxy settings (https_proxy and http_proxy=http://127.0.0.1:PORT).
// It listens on 127.0.0.1 only, speaks HTTP/1.1 (GET, Connection: close) over a TcpListener, and
// answers every request from that request's own fields. An https request comes as a CONNECT
// tunnel, in which the server speaks TLS with a certificate for the named host, signed by a CA it
// makes at start (CaPem: the client trusts it through the standard SSL_CERT_FILE setting). The
// game's paths are answered over TLS only; plain HTTP gets 403, but for the node report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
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
        readonly X509Certificate2 ca;
        readonly Dictionary<string, X509Certificate2> hostCertificates = new Dictionary<string, X509Certificate2>();

        public int Port { get; }
        public int GamePort { get; }
        // How many requests have been answered so far.
        public int RequestCount { get { return answered; } }
        // The CA that signs the host certificates, in PEM, for the client to trust.
        public string CaPem { get { return ca.ExportCertificatePem(); } }

        Server(int port, int gamePort)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            GamePort = gamePort;
            var caRequest = new CertificateRequest("CN=LoginServer stand-in CA", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
            caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
            ca = caRequest.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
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
                    Stream stream = client.GetStream();
                    string method, host, target;
                    if (!ReadRequest(stream, out method, out host, out target)) return;
                    bool secure = method == "CONNECT";
                    if (secure)
                    {
                        // The tunnel's target is host:443; the request inside it follows the handshake.
                        host = target.Split(':')[0];
                        byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        stream.Write(established, 0, established.Length);
                        var tls = new SslStream(stream);
                        tls.AuthenticateAsServer(CertificateFor(host));
                        stream = tls;
                        if (!ReadRequest(stream, out method, out _, out target)) return;
                    }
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
                    Console.WriteLine(method + " " + (secure ? "https://" : "http://") + host + " " + path + " " + query);

                    int status;
                    string body;
                    if (method != "GET")
                    {
                        status = 405;
                        body = "";
                    }
                    else if (!secure && path != "/node")
                    {
                        status = 403;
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

        // Reads a request line and its headers; false when the peer sent nothing.
        static bool ReadRequest(Stream stream, out string method, out string host, out string target)
        {
            var reader = new StreamReader(stream, Encoding.ASCII, false, 4096, true);
            string requestLine = reader.ReadLine();
            method = host = target = "";
            if (string.IsNullOrEmpty(requestLine)) return false;
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && line.Substring(0, colon).Trim().Equals("Host", StringComparison.OrdinalIgnoreCase))
                    host = line.Substring(colon + 1).Trim();
            }
            string[] parts = requestLine.Split(' ');
            method = parts[0];
            target = parts.Length > 1 ? parts[1] : "/";
            return true;
        }

        // A certificate for host, signed by the CA, made once per host.
        X509Certificate2 CertificateFor(string host)
        {
            lock (hostCertificates)
            {
                X509Certificate2 cert;
                if (hostCertificates.TryGetValue(host, out cert)) return cert;
                ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
                var request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
                var names = new SubjectAlternativeNameBuilder();
                names.AddDnsName(host);
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                byte[] serial = BitConverter.GetBytes(DateTime.UtcNow.Ticks);
                cert = request.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddMonths(6), serial).CopyWithPrivateKey(key);
                hostCertificates[host] = cert;
                return cert;
            }
        }

        static void WriteResponse(Stream stream, int status, string body)
        {
            byte[] content = Encoding.UTF8.GetBytes(body);
            string reason = status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 403 ? "Forbidden" : status == 404 ? "Not Found" : "Method Not Allowed";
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
                    "login_api", "https://login.fishgame.example/app.php/api/fish/simplified/plat" + platId + "/phone/login",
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
