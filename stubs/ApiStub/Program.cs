// Stand-in for the API server and the download server of the trading client, which no machine here reaches.
// It answers the requests of the two RalbeDor.cs files from its own data (data.json beside it) and serves the
// files of one folder under /GenTrader/Kw/Download/. It listens on 127.0.0.1 only.
// Usage: ApiStub <port> <download folder>. SMS codes go to the console and to sms.log in the current folder.
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
int port = args.Length > 0 ? int.Parse(args[0]) : 8400;
string downloadDir = args.Length > 1 ? args[1] : "download";
var members = data["members"].AsArray().Select(m => m.AsObject()).ToList();
var holidays = data["holidays"].AsArray().Select(h => (string)h).ToHashSet();
var keySets = data["keySets"].AsArray().Select(k => k.AsObject()).ToList();
long genTraderKey = (long)data["genTraderKey"], keyBlock = (long)data["keyBlock"];
var sentCodes = new Dictionary<string, string>();   // uid + mobile -> last code sent

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"API stand-in on http://127.0.0.1:{port}/, downloads from {Path.GetFullPath(downloadDir)}");

while (true)
{
    var ctx = listener.GetContext();
    try { Handle(ctx); }
    catch (Exception ex) { Console.WriteLine(ex); Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); }
}

void Handle(HttpListenerContext ctx)
{
    string path = ctx.Request.Url.AbsolutePath;
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.HttpMethod} {path}");
    if (path.StartsWith("/GenTrader/Kw/Download/"))
    {
        string file = Path.Combine(downloadDir, Path.GetFileName(path));
        if (File.Exists(file)) Send(ctx, 200, "application/octet-stream", File.ReadAllBytes(file));
        else Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        return;
    }
    var p = Params(ctx.Request);
    string today = DateTime.Now.ToString("yyyyMMdd");
    JsonObject member;
    switch (path)
    {
        case "/v1/GenTrader/GetGenTraderCommonYMD":
            var guide = data["dateGuide"].DeepClone().AsObject();
            guide["SHOW_YMD"] = today;
            guide["NEXT_YMD"] = BusinessDay(DateTime.Today, 1).ToString("yyyyMMdd");
            guide["DATA_YMD"] = BusinessDay(DateTime.Today.AddDays(-1), -1).ToString("yyyyMMdd");
            Reply(ctx, "OK", "success", guide);
            break;
        case "/v1/GenTrader/PostGenTraderLoginInfo":
            if (p["YMD"] != today) { Reply(ctx, "FAIL", "ERROR2"); break; }
            if (p["PW"] == "NONE")
            {
                string b2bId = Encoding.UTF8.GetString(Convert.FromBase64String(p["ID"]));
                member = members.FirstOrDefault(m => b2bId.StartsWith("@sec@") && (string)m["id"] == b2bId);
                if (member == null) Reply(ctx, "FAIL", "ERROR7");
                else Reply(ctx, "OK", "success", UserInfo(member), "1");
                break;
            }
            foreach (var keys in keySets)
            {
                member = members.FirstOrDefault(m => B64(LoginEnc((string)m["id"], (string)keys["id"], (string)keys["idSeed"], p["YMD"])) == p["ID"]);
                if (member == null) continue;
                if (B64(LoginEnc((string)member["pw"], (string)keys["pw"], (string)keys["pwSeed"], p["YMD"])) != p["PW"]) Reply(ctx, "FAIL", "ERROR4");
                else Reply(ctx, "OK", "success", UserInfo(member), "1");
                return;
            }
            Reply(ctx, "FAIL", "ERROR7");
            break;
        case "/v1/GenTrader/GetAutoStarterLoginInfo":
            member = FindMember(p, (m, keys) => B64(SeedEncApi((string)m["id"], (string)keys["normal"])) == p["ID"]);
            if (member == null) Reply(ctx, "FAIL", "ERROR7");
            else Reply(ctx, "OK", "success", UserInfo(member), "1");
            break;
        case "/v1/GenTrader/GetTraderStatus":
            member = FindMember(p);
            if (member == null) Reply(ctx, "FAIL", "ERROR2");
            else if (TraderRuns(member["uid"].ToString())) Reply(ctx, "OK", "success", "1", "1");
            else Reply(ctx, "OK", "success", "2", "0");
            break;
        case "/v1/GenTrader/PutUserTermsResult":
            member = FindMember(p);
            if (member == null) { Reply(ctx, "FAIL", "ERROR2"); break; }
            member["terms"] = 1;
            Reply(ctx, "OK", "success", "", "1");
            break;
        case "/v1/GenTrader/PostSendGenTraderMobileAuth":
            member = FindMember(p);
            string mobile = p["Mobile"] ?? "";
            if (member == null) Reply(ctx, "FAIL", "ERROR2");
            else if (!System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^01[016789][0-9]{7,8}$")) Reply(ctx, "FAIL", "ERROR1");
            else if (members.Any(m => m != member && (string)m["mobile"] == mobile)) Reply(ctx, "FAIL", "ERROR4");
            else
            {
                string code = Random.Shared.Next(0, 1000000).ToString("D6");
                sentCodes[member["uid"] + "/" + mobile] = code;
                string line = $"SMS to {mobile}: {code}";
                Console.WriteLine(line);
                File.AppendAllText("sms.log", line + "\n");
                Reply(ctx, "OK", "success", "", "1");
            }
            break;
        case "/v1/GenTrader/PostCheckGenTraderMobileAuth":
            member = FindMember(p);
            if (member == null) { Reply(ctx, "FAIL", "ERROR2"); break; }
            bool ok = sentCodes.TryGetValue(member["uid"] + "/" + p["Mobile"], out var sent) && sent == p["AuthNumber"];
            if (ok) member["mobile"] = p["Mobile"];
            Reply(ctx, "OK", "success", "", ok ? "1" : "0");
            break;
        default:
            Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            break;
    }
}

// The member whose MemberKey and AuthKey (SeedUtil.GetMemberSeedEnc, GetGenTraderSeedEnc of today) fit, under either key set.
JsonObject FindMember(NameValueCollection p, Func<JsonObject, JsonObject, bool> extra = null)
{
    string today = DateTime.Now.ToString("yyyyMMdd");
    foreach (var keys in keySets)
        foreach (var m in members)
        {
            long uid = (long)m["uid"];
            if (B64(SeedEncApi((long.Parse(uid + today) + keyBlock).ToString(), (string)keys["api"])) == p["MemberKey"]
                && B64(SeedEncApi((genTraderKey + uid + long.Parse(today)).ToString(), (string)keys["genTrader"])) == p["AuthKey"]
                && (extra == null || extra(m, keys)))
                return m;
        }
    return null;
}

JsonObject UserInfo(JsonObject m) => new JsonObject
{
    ["nsMemberUID"] = (long)m["uid"], ["nsCheckTerms"] = (int)m["terms"], ["nsUseRealTrade"] = (int)m["realTrade"],
    ["nsMobile"] = string.IsNullOrEmpty((string)m["mobile"]) ? 0 : 1, ["nsMsg"] = ""
};

// The first business day (not Saturday, Sunday or a holiday) from day on, stepping by step days.
DateTime BusinessDay(DateTime day, int step)
{
    while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday || holidays.Contains(day.ToString("yyyyMMdd")))
        day = day.AddDays(step);
    return day;
}

// Whether a trader stand-in runs for the member: a process with NSTrader.exe and the member UID among its arguments.
bool TraderRuns(string uid)
{
    foreach (var dir in Directory.GetDirectories("/proc"))
    {
        try
        {
            var argv = File.ReadAllText(Path.Combine(dir, "cmdline")).Split('\0');
            if (argv.Any(a => a.EndsWith("NSTrader.exe")) && argv.Contains(uid)) return true;
        }
        catch (IOException) { }
        catch (UnauthorizedAccessException) { }
    }
    return false;
}

// Query strings and form bodies (POST, PUT) are URL-encoded: split at '&' and the first '=', then decoded.
NameValueCollection Params(HttpListenerRequest req)
{
    var result = new NameValueCollection();
    string raw = req.HasEntityBody ? new StreamReader(req.InputStream).ReadToEnd() : req.RawUrl.Contains('?') ? req.RawUrl[(req.RawUrl.IndexOf('?') + 1)..] : "";
    foreach (var pair in raw.Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        int eq = pair.IndexOf('=');
        string key = eq < 0 ? pair : pair[..eq], value = eq < 0 ? "" : pair[(eq + 1)..];
        result[key] = WebUtility.UrlDecode(value);
    }
    return result;
}

string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

// SeedUtil.GetSeedEncAPI: pad with '+' to 16 and to a multiple of 4, read as base64, SEED-ECB with PKCS#7, base64.
string SeedEncApi(string s, string key)
{
    s = s.PadRight(16, '+');
    s = s.PadRight(s.Length + (4 - s.Length % 4) % 4, '+');
    var cipher = new PaddedBufferedBlockCipher(new SeedEngine(), new Pkcs7Padding());
    cipher.Init(true, new KeyParameter(Encoding.ASCII.GetBytes(key)));
    try { return Convert.ToBase64String(cipher.DoFinal(Convert.FromBase64String(s))); }
    catch (FormatException) { return ""; }
}

// SeedUtil.GetLoginSeedEnc: per position the sum of data, key and date characters, split into base-9 digits,
// each digit row SEED-encoded, joined by '_'.
string LoginEnc(string s, string key, string seedKey, string ymd)
{
    var rows = new StringBuilder[] { new(), new(), new() };
    for (int i = 0; i < 16; i++)
    {
        int sum = (i < s.Length ? s[i] : 0) + (i < key.Length ? key[i] : 0) + (i < ymd.Length ? ymd[i] : 0);
        int high = sum / 9 > 9 ? sum / 9 / 9 : 0, mid = sum / 9 > 9 ? sum / 9 % 9 : sum / 9;
        rows[0].Append(high); rows[1].Append(mid); rows[2].Append(sum % 9);
    }
    return string.Join("_", rows.Select(r => SeedEncApi(r.ToString(), seedKey)));
}

void Reply(HttpListenerContext ctx, string result, string msg, JsonNode payload = null, string totalCount = null)
{
    var body = new JsonObject { ["result"] = result, ["msg"] = msg, ["data"] = payload };
    if (totalCount != null) body["totalCount"] = totalCount;
    Send(ctx, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(body.ToJsonString()));
}

void Send(HttpListenerContext ctx, int status, string type, byte[] bytes)
{
    ctx.Response.StatusCode = status;
    ctx.Response.ContentType = type;
    ctx.Response.OutputStream.Write(bytes);
    ctx.Response.Close();
}
