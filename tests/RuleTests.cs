/*
 * Checks the refusals and formatting rules shared by the Web API on port 8080 and the WeChat site
 * on 8081, using Site's HTTP helpers. It covers PostData sync bodies with missing keys or data,
 * token checks on MemberSubscribe, GetDataHandler's message for each empty field, and the shape of
 * a booking row read back after a member books. Only the last test needs the seeded data; it books
 * with a logged-in client and then reads the row back anonymously.
 */
using System.Globalization;
using System.Net;
using System.Text.Json;
using Xunit;
using static GymTests.Site;

namespace GymTests;

/// <summary>The rules and error paths that the sites rest on.</summary>
public class RuleTests
{
    [Fact]
    public async Task PostData_RefusesASyncWithoutOperTablenameOrData()
    {
        // A body with no oper, no tablename, or an empty tablename gets back a JSON object with no
        // properties at all, not an error result.
        Assert.Empty((await Post("Service/PostData", "{\"tablename\":\"hyxx\"}")).EnumerateObject());
        Assert.Empty((await Post("Service/PostData", "{\"oper\":\"hyxxadd\"}")).EnumerateObject());
        Assert.Empty((await Post("Service/PostData", "{\"oper\":\"hyxxadd\",\"tablename\":\"\"}")).EnumerateObject());
        // Each single-table add that lacks its data_ array answers error, and the message names
        // the missing key built from the table name.
        foreach (string table in new[] { "hyxx", "ygxx", "sjjl" })
        {
            JsonElement answer = await Post("Service/PostData", $"{{\"oper\":\"{table}add\",\"tablename\":\"{table}\"}}");
            Assert.Equal("error", answer.GetProperty("result").GetString());
            Assert.Equal($"data_{table}为null", answer.GetProperty("msg").GetString());
        }
        // With two tables split on ';', supplying data_hykc is not enough, so the message names
        // the second table's array.
        Assert.Equal("data_hykcmx为null", (await Post("Service/PostData", "{\"oper\":\"classadd\",\"tablename\":\"hykc;hykcmx\",\"data_hykc\":[]}")).GetProperty("msg").GetString());
    }

    [Fact]
    public async Task MemberSubscribe_RefusesCallersWithoutAValidToken()
    {
        Assert.Equal(HttpStatusCode.Unauthorized, (await Client().GetAsync(Api + "MemberSubscribe/GetCourses?memberid=M001")).StatusCode);
        HttpClient forged = Client();
        // A real token is issued for staff 8 first, so the refusal below rests on the random token
        // value and not on an unknown staff id.
        await Get("Service/GetToken?staffId=8");
        forged.DefaultRequestHeaders.Add("staffid", "8");
        forged.DefaultRequestHeaders.Add("token", Guid.NewGuid().ToString());
        Assert.Equal(HttpStatusCode.Unauthorized, (await forged.GetAsync(Api + "MemberSubscribe/GetCourses?memberid=M001")).StatusCode);
    }

    [Fact]
    public async Task GetDataHandler_AnswersAnUnknownOperAndEachEmptyField()
    {
        foreach (var (query, message) in new[] {
            ("oper=nothing", "oper 未有对应值"), ("oper=getkctype&jl=x", "mch为空"), ("oper=getkctype&mch=x", "jl为空"),
            ("oper=getmemberinfo", "mxid为空"), ("oper=signin&ydid=1", "kcmxid为空"), ("oper=getmysubscribelist", "memberbh为空"),
            ("oper=getsubscribeinfo&kcrq=x&kcm=y", "jl为空"), ("oper=loadkcdatetime&mch=x", "jl为空") })
        {
            JsonElement answer = await Handler(query);
            Assert.Equal("error", answer.GetProperty("ReState").GetString());
            Assert.Equal(message, answer.GetProperty("ReContent").GetString().Trim());
        }
    }

    [Fact]
    public async Task DatesTimesAndChineseTextComeBackAsSqlServerGivesThem()
    {
        await Seeded();
        // M002 books K1's time on Days[3], so the member's list below holds exactly the one row
        // that Single needs.
        string booking = $"{{\"oper\":\"wx_bookadd\",\"tablename\":\"hyyd\",\"data_hyyd\":[{{\"id\":7,\"kcmxid\":{await TimeId(Days[3])},\"hybh\":\"M002\",\"hyxm\":\"李四\",\"sjjlid\":1}}]}}";
        HttpClient member = Client(true);
        await Login(member, "member", "M002", "old");
        await Handler("oper=bookcourse&courselists=" + Q(booking), member);
        string memberbh = Field(await member.GetStringAsync(WeChat + "gymPages/MySubscribeList.aspx"), "hidsubcribemember");
        JsonElement row = Rows(await Handler("oper=getmysubscribelist&memberbh=" + Q(memberbh)), "ReContent").Single();
        DateTime day = DateTime.Parse(Days[3]);
        Assert.Equal($"{day.Month}月{day.Day}日", row.GetProperty("newdate").GetString());
        Assert.Equal(new CultureInfo("zh-CN").DateTimeFormat.GetDayName(day.DayOfWeek), row.GetProperty("currentday").GetString());
        Assert.Equal("上午   09:00-10:00", row.GetProperty("timerange").GetString());
        Assert.Equal("yes", row.GetProperty("subscribflag").GetString());
        Assert.Equal("王教练", row.GetProperty("kcjl").GetString());
    }
}
