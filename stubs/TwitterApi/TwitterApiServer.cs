// Stands in for the Twitter API (api.twitter.com) on a loopback port: the OAuth 1.0a PIN sign-in
// (request token, authorize page showing the PIN, access token) and status updates. Every request's
// HMAC-SHA1 signature is checked with the consumer secret and the token secret; a bad one or a wrong
// PIN gets 401.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace TwitterApi
{
    public sealed class TwitterApiServer
    {
        readonly string consumerKey, consumerSecret, screenName, userId;
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        readonly Dictionary<string, (string Secret, string Pin)> requestTokens = new();
        readonly Dictionary<string, string> accessTokens = new(); // token -> secret
        readonly List<string> tweets = new();

        public TwitterApiServer(string consumerKey, string consumerSecret, string screenName)
        {
            this.consumerKey = consumerKey;
            this.consumerSecret = consumerSecret;
            this.screenName = screenName;
            userId = RandomNumberGenerator.GetInt32(1, int.MaxValue).ToString();
        }

        public string BaseUrl { get; private set; }
        public string UserId => userId;
        public IReadOnlyList<string> Tweets { get { lock (gate) return tweets.ToArray(); } }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Close();

        // The PIN the authorize page shows for a request token (null if unknown).
        public string PinFor(string requestToken)
        {
            lock (gate) return requestTokens.TryGetValue(requestToken, out var t) ? t.Pin : null;
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; } // stopped
                try { Handle(ctx); }
                catch (Exception e) { Reply(ctx, 500, "text/plain", e.Message); }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = req.Url.AbsolutePath;
            if (path == "/oauth/authorize" && req.HttpMethod == "GET")
            {
                string pin = PinFor(req.QueryString["oauth_token"] ?? "");
                if (pin == null) Reply(ctx, 404, "text/plain", "Unknown request token");
                else Reply(ctx, 200, "text/html", "<html><body><p>Authorize this app, then type this PIN in it:</p><code id=\"oauth_pin\">" + pin + "</code></body></html>");
                return;
            }
            if (req.HttpMethod != "POST") { Reply(ctx, 404, "text/plain", "Not found"); return; }

            var oauth = ParseAuthorization(req.Headers["Authorization"]);
            var form = new Dictionary<string, string>();
            if ((req.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
                using (var r = new StreamReader(req.InputStream)) form = ParseForm(r.ReadToEnd());
            string token = oauth.GetValueOrDefault("oauth_token") ?? "";

            lock (gate)
            {
                switch (path)
                {
                    case "/oauth/request_token":
                        if (!Verify(req, oauth, form, "") || !oauth.ContainsKey("oauth_callback")) break;
                        string rt = RandomToken(), rs = RandomToken();
                        // The authorize page and PinFor hand this PIN out with no sign-in or
                        // approval step, unlike Twitter, where the user must log in and authorize
                        // the app before a PIN is shown.
                        requestTokens[rt] = (rs, RandomNumberGenerator.GetInt32(0, 10_000_000).ToString("D7"));
                        Reply(ctx, 200, "application/x-www-form-urlencoded", $"oauth_token={rt}&oauth_token_secret={rs}&oauth_callback_confirmed=true");
                        return;
                    case "/oauth/access_token":
                        if (!requestTokens.TryGetValue(token, out var pending) || !Verify(req, oauth, form, pending.Secret)) break;
                        string verifier = oauth.GetValueOrDefault("oauth_verifier") ?? form.GetValueOrDefault("oauth_verifier");
                        if (verifier != pending.Pin) break;
                        requestTokens.Remove(token);
                        string at = userId + "-" + RandomToken(), secret = RandomToken();
                        accessTokens[at] = secret;
                        Reply(ctx, 200, "application/x-www-form-urlencoded",
                            $"oauth_token={at}&oauth_token_secret={secret}&user_id={userId}&screen_name={Uri.EscapeDataString(screenName)}");
                        return;
                    case "/1.1/statuses/update.json":
                        if (!accessTokens.TryGetValue(token, out var tokenSecret) || !Verify(req, oauth, form, tokenSecret)) break;
                        // Any status is stored, whether empty, repeated or of any length, whereas
                        // Twitter rejects duplicate and over-long statuses.
                        if (!form.TryGetValue("status", out var status)) { Reply(ctx, 400, "text/plain", "Missing status"); return; }
                        tweets.Add(status);
                        // The reply holds only id (the count of stored tweets), text and user, far
                        // less than the status object Twitter returns.
                        Reply(ctx, 200, "application/json", JsonSerializer.Serialize(new { id = tweets.Count, text = status, user = new { id_str = userId, screen_name = screenName } }));
                        return;
                    default:
                        Reply(ctx, 404, "text/plain", "Not found");
                        return;
                }
            }
            Reply(ctx, 401, "text/plain", "Could not authenticate you.");
        }

        // HMAC-SHA1 over METHOD&url&sorted params (oauth, query, form), keyed by consumer secret & token secret.
        bool Verify(HttpListenerRequest req, Dictionary<string, string> oauth, Dictionary<string, string> form, string tokenSecret)
        {
            // oauth_timestamp and oauth_nonce are never checked, so old or replayed requests pass,
            // unlike Twitter, which rejects timestamps too far from its clock.
            if (oauth.GetValueOrDefault("oauth_consumer_key") != consumerKey || oauth.GetValueOrDefault("oauth_signature_method") != "HMAC-SHA1"
                || !oauth.TryGetValue("oauth_signature", out var signature)) return false;
            var pairs = oauth.Where(p => p.Key != "oauth_signature").Concat(form).Concat(ParseForm(req.Url.Query.TrimStart('?')))
                .Select(p => (K: Enc(p.Key), V: Enc(p.Value)))
                .OrderBy(p => p.K, StringComparer.Ordinal).ThenBy(p => p.V, StringComparer.Ordinal)
                .Select(p => p.K + "=" + p.V);
            string baseString = req.HttpMethod + "&" + Enc(req.Url.GetLeftPart(UriPartial.Path)) + "&" + Enc(string.Join("&", pairs));
            using var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Enc(consumerSecret) + "&" + Enc(tokenSecret)));
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString))) == signature;
        }

        static string Enc(string s) => Uri.EscapeDataString(s);
        static string RandomToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        static Dictionary<string, string> ParseAuthorization(string header)
        {
            var d = new Dictionary<string, string>();
            if (header == null || !header.StartsWith("OAuth ")) return d;
            foreach (var part in header.Substring(6).Split(','))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) d[part[..eq].Trim()] = Uri.UnescapeDataString(part[(eq + 1)..].Trim().Trim('"'));
            }
            return d;
        }

        static Dictionary<string, string> ParseForm(string s)
        {
            var d = new Dictionary<string, string>();
            foreach (var part in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string k = eq < 0 ? part : part[..eq], v = eq < 0 ? "" : part[(eq + 1)..];
                d[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
            }
            return d;
        }

        static void Reply(HttpListenerContext ctx, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
