using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GymTests;

/// <summary>HTTP to the two sites as run/start.sh serves them, and the data the desktop syncs.</summary>
public static class Site
{
    public const string Api = "http://127.0.0.1:8080/api/";
    public const string WeChat = "http://127.0.0.1:8081/";
    public static readonly string[] Days = new[] { -1, 1, 2, 3 }.Select(d => DateTime.Today.AddDays(d).ToString("yyyy-MM-dd")).ToArray();
    static readonly Lazy<Task> seeded = new(Seed);

    public static HttpClient Client(bool cookies = false) =>
        new(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = cookies, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };

    public static async Task<JsonElement> Json(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    /// <summary>GET a Web API action (query already escaped where needed).</summary>
    public static async Task<JsonElement> Get(string path, HttpClient client = null) =>
        await Json(await (client ?? Client()).GetAsync(Api + path));

    public static async Task<JsonElement> Post(string path, string json, HttpClient client = null) =>
        await Json(await (client ?? Client()).PostAsync(Api + path, new StringContent(json, Encoding.UTF8, "application/json")));

    /// <summary>A JSON array kept as text in a field of an answer, as the sites send their tables.</summary>
    public static JsonElement[] Rows(JsonElement answer, string field) =>
        JsonDocument.Parse(answer.GetProperty(field).GetString()).RootElement.EnumerateArray().ToArray();

    public static string Q(string value) => Uri.EscapeDataString(value);

    /// <summary>GET the WeChat site's GetDataHandler.ashx with the given query, as the given (logged-in) client or anonymously.</summary>
    public static async Task<JsonElement> Handler(string query, HttpClient client = null) =>
        await Json(await (client ?? Client()).GetAsync(WeChat + "Ashx/GetDataHandler.ashx?" + query));

    public static Task Seeded() => seeded.Value;

    static async Task Seed()
    {
        string times = string.Join(",", Site.Days.Select((d, i) =>
            $"{{\"kcid\":\"K1\",\"xh\":{i + 1},\"rq\":\"{d}\",\"kssj\":\"{d} 09:00:00\",\"jssj\":\"{d} 10:00:00\",\"rs\":10,\"tq\":0,\"bz\":\"\"}}"))
            + string.Join("", new[] { 0, 30 }.Select((tq, i) => // another coach's course, the second time with an advance-booking limit
            $",{{\"kcid\":\"K2\",\"xh\":{i + 1},\"rq\":\"{Days[1]}\",\"kssj\":\"{Days[1]} {18 + i}:00:00\",\"jssj\":\"{Days[1]} {19 + i}:00:00\",\"rs\":5,\"tq\":{tq},\"bz\":\"\"}}"));
        foreach (string body in new[] {
            "{\"oper\":\"hyxxadd\",\"tablename\":\"hyxx\",\"data_hyxx\":[{\"hykh\":\"M001\",\"hyxm\":\"张三\",\"mm\":\"111\"},{\"hykh\":\"M002\",\"hyxm\":\"李四\",\"mm\":\"old\"}]}",
            "{\"oper\":\"ygxxadd\",\"tablename\":\"ygxx\",\"data_ygxx\":[{\"bh\":\"J001\",\"ygmc\":\"王教练\",\"mm\":\"222\",\"zt\":\"正常\"}]}",
            "{\"oper\":\"sjjladd\",\"tablename\":\"sjjl\",\"data_sjjl\":[" + Card(1, "M001", "瑜伽", 8) + "]}",
            "{\"oper\":\"classadd\",\"tablename\":\"hykc;hykcmx\",\"data_hykc\":[" + Course("K1", "瑜伽", "王教练") + "," + Course("K2", "舞蹈", "钱教练") + "],\"data_hykcmx\":[" + times + "]}" })
        {
            JsonElement answer = await Post("Service/PostData", body);
            Assert.Equal("ok", answer.GetProperty("result").GetString());
        }
    }

    /// <summary>A course card as the desktop syncs it, every field given.</summary>
    public static string Card(int id, string member, string type, int left) =>
        $"{{\"id\":{id},\"hykh\":\"{member}\",\"rq\":\"2026-12-01\",\"dj\":99.5,\"sl\":10,\"sysl\":{left},\"jl\":\"王教练\",\"czy\":\"admin\",\"zt\":1,\"bz\":\"\","
        + $"\"xmmch\":\"{type}\",\"yxsj\":\"2027-12-01T00:00:00\",\"jzfs\":\"现金\",\"ssje\":99.5,\"payno\":\"\",\"zdh\":\"\",\"rq1\":\"\",\"sksj\":\"\"}}";

    /// <summary>A course as the desktop syncs it, every field given.</summary>
    public static string Course(string id, string name, string coach) =>
        $"{{\"id\":\"{id}\",\"mch\":\"{name}\",\"kcmch\":\"{name}\",\"kcjl\":\"{coach}\",\"rq\":\"2026-12-01\",\"ksrq\":\"2026-12-01\",\"jsrq\":\"2027-12-01\",\"bz\":\"\"}}";

    /// <summary>The course times of K1 on the given day (as GetDataHandler's getsubscribeinfo lists them).</summary>
    public static async Task<int> TimeId(string day)
    {
        JsonElement answer = await Handler($"oper=getsubscribeinfo&kcrq={day}&kcm={Q("瑜伽")}&kcjlmc={Q("王教练")}");
        return Rows(answer, "ReContent")[0].GetProperty("mxid").GetInt32();
    }

    /// <summary>One column of a query on the stand-in's database file (GYM_DB), read-only.</summary>
    public static List<object> Db(string sql)
    {
        using var db = new SqliteConnection($"Data Source={Environment.GetEnvironmentVariable("GYM_DB")};Mode=ReadOnly");
        db.Open();
        using SqliteDataReader reader = new SqliteCommand(sql, db).ExecuteReader();
        var values = new List<object>();
        while (reader.Read())
        {
            values.Add(reader.GetValue(0));
        }
        return values;
    }

    /// <summary>The value of a hidden field or the text of an element with that id.</summary>
    public static string Field(string html, string id)
    {
        Match input = Regex.Match(html, $"<input[^>]*id=\"{id}\"[^>]*>");
        if (input.Success)
        {
            return WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }
        return WebUtility.HtmlDecode(Regex.Match(html, $"id=\"{id}\"[^>]*>([^<]*)<").Groups[1].Value);
    }

    /// <summary>Posts a Web Forms page back: its view state, the given fields and the clicked button.</summary>
    public static async Task<HttpResponseMessage> PostBack(HttpClient client, string page, params (string name, string value)[] fields)
    {
        string html = await client.GetStringAsync(WeChat + page);
        var form = new List<KeyValuePair<string, string>>();
        foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
        {
            form.Add(new(m.Groups[1].Value, m.Groups[2].Value));
        }
        form.AddRange(fields.Select(f => new KeyValuePair<string, string>(f.name, f.value)));
        return await client.PostAsync(WeChat + page, new FormUrlEncodedContent(form));
    }

    /// <summary>Logs in through login.aspx; the client keeps the login cookie.</summary>
    public static async Task<HttpResponseMessage> Login(HttpClient client, string type, string user, string password) =>
        await PostBack(client, "login.aspx", ("username", user), ("password", password), ("hidlogintype", type), ("login", "登录"));
}
