// A stand-in for the WeChat public-platform API (api.weixin.qq.com), which can't be had here.
// It answers only the menu calls this project makes: POST /cgi-bin/menu/create and GET /cgi-bin/menu/get.
// Menus are kept in memory per access_token. Usage: WeChatStub [port]   (default 8082)
using System.Net;
using System.Text;
using System.Text.Json;

// Answers one request at a time and keeps each posted menu in memory under its access_token.
int port = args.Length > 0 ? int.Parse(args[0]) : 8082;
var menus = new Dictionary<string, string>();
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{port}");
Console.Out.Flush();

while (true)
{
    var ctx = listener.GetContext();
    var req = ctx.Request;
    string path = req.Url.AbsolutePath, token = req.QueryString["access_token"];
    int status = 200;
    string answer;
    bool create = req.HttpMethod == "POST" && path == "/cgi-bin/menu/create";
    bool get = req.HttpMethod == "GET" && path == "/cgi-bin/menu/get";
    // Any non-empty token passes and only JSON syntax is checked, whereas WeChat rejects tokens it
    // did not issue and validates the menu itself.
    if (!create && !get) { status = 404; answer = "{\"errcode\":404,\"errmsg\":\"not found\"}"; }
    else if (string.IsNullOrEmpty(token)) answer = "{\"errcode\":41001,\"errmsg\":\"access_token missing\"}";
    else if (create)
    {
        string body;
        using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
        try
        {
            JsonDocument.Parse(body).Dispose();
            menus[token] = body.Trim();
            answer = "{\"errcode\":0,\"errmsg\":\"ok\"}";
        }
        catch (JsonException) { answer = "{\"errcode\":47001,\"errmsg\":\"data format error\"}"; }
    }
    else
    {
        string menu;
        menus.TryGetValue(token, out menu);
        answer = menu == null ? "{\"errcode\":46003,\"errmsg\":\"menu no exist\"}" : "{\"menu\":" + menu + "}";
    }
    try
    {
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }
    catch (Exception e) { Console.Error.WriteLine(e.Message); }
}
