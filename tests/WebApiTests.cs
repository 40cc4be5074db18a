/*
 * Calls the Web API on port 8080 that the desktop uses to sync members, coaches, cards, courses
 * and bookings. Results are checked through the API's own list actions, the WeChat handler, and a
 * read-only query on the database file. Most tests wait for Site.Seeded and use booking ids of
 * their own (301, 302, 401/402, 501 and so on) to find their rows among other tests' data. Service
 * actions answer without headers, while MemberSubscribe actions need the staffid and token headers
 * that WithToken sets from a GetToken call.
 */
using System.Net;
using System.Text.Json;
using Xunit;
using static GymTests.Site;

namespace GymTests;

/// <summary>The Web API that the desktop system calls.</summary>
public class WebApiTests
{
    /// <summary>
    /// Issues a token for staff 7 and returns a fresh client that sends staffid and the SignToken
    /// with every request.
    /// </summary>
    static async Task<HttpClient> WithToken()
    {
        JsonElement token = (await Get("Service/GetToken?staffId=7")).GetProperty("Data");
        HttpClient client = Client();
        client.DefaultRequestHeaders.Add("staffid", "7");
        client.DefaultRequestHeaders.Add("token", token.GetProperty("SignToken").GetString());
        return client;
    }

    /// <summary>
    /// Builds a bookadd body for one hyyd row with ydrq on Days[1] at 08:00, whichever day kcmxid
    /// belongs to. The id comes back later as ydid in the coach lists.
    /// </summary>
    static string Booking(int id, int kcmxid, string member) =>
        $"{{\"oper\":\"bookadd\",\"tablename\":\"hyyd\",\"data_hyyd\":[{{\"id\":{id},\"kcmxid\":{kcmxid},\"hybh\":\"{member}\",\"hyxm\":\"张三\",\"ydrq\":\"{Days[1]} 08:00:00\",\"sjjlid\":1}}]}}";

    [Fact]
    public async Task GetToken_IssuesATokenAndRefusesABadStaffId()
    {
        JsonElement answer = await Get("Service/GetToken?staffId=5");
        Assert.Equal(200, answer.GetProperty("StatusCode").GetInt32());
        Assert.Equal(5, answer.GetProperty("Data").GetProperty("StaffId").GetInt32());
        Assert.True(Guid.TryParse(answer.GetProperty("Data").GetProperty("SignToken").GetString(), out _));
        await Get("Service/GetToken?staffId=6");
        // Each GetToken stores a row for its staff id. SQLite hands integers back as long, hence
        // 5L and 6L.
        Assert.Equal(new object[] { 5L, 6L }, Db("select StaffId from wx_Token where StaffId in (5, 6) order by StaffId"));
        // An empty staffId and a non-numeric one both answer StatusCode 400 with the same Info
        // text inside the JSON body.
        foreach (string staffId in new[] { "", "abc" })
        {
            JsonElement bad = await Get("Service/GetToken?staffId=" + staffId);
            Assert.Equal(400, bad.GetProperty("StatusCode").GetInt32());
            Assert.Equal("请求参数不完整或不正确", bad.GetProperty("Info").GetString());
        }
    }

    [Fact]
    public async Task GetKCType_ListsTheCourseTypesOfTheCards()
    {
        await Seeded();
        // Even with an empty mch the action returns rows, and they include the seeded card type.
        JsonElement[] rows = Rows(await Get("Service/GetKCType?mch="), "msg");
        Assert.Contains(rows, r => r.GetProperty("xmmch").GetString() == "瑜伽");
    }

    [Fact]
    public async Task BookCourse_ThenCoachAndMemberListsShowTheBooking()
    {
        await Seeded();
        int kcmxid = await TimeId(Days[2]);
        JsonElement booked = await Get("Service/BookCourse?courselists=" + Q(Booking(301, kcmxid, "M001")));
        // A successful booking answers result "bookstate" rather than "ok".
        Assert.Equal("bookstate", booked.GetProperty("result").GetString());

        JsonElement[] coach = Rows(await Get("Service/GetJlCourses?kcjl=" + Q("王教练")), "msg");
        Assert.Contains(coach, r => r.GetProperty("ydid").GetInt32() == 301 && r.GetProperty("hyxm").GetString() == "张三");
        // The booking is found both by course name and with kcm=All.
        JsonElement[] byCourse = Rows(await Get($"Service/GetMemberSubscribe?kcm={Q("瑜伽")}&kcjlmc={Q("王教练")}"), "msg");
        Assert.Contains(byCourse, r => r.GetProperty("ydid").GetInt32() == 301);
        JsonElement[] all = Rows(await Get($"Service/GetMemberSubscribe?kcm=All&kcjlmc={Q("王教练")}"), "msg");
        Assert.Contains(all, r => r.GetProperty("ydid").GetInt32() == 301);
        // a query that fails (an empty kcm reaches SqlClient as a parameter without value) answers error, not an empty list
        Assert.Equal("error", (await Get("Service/GetMemberSubscribe?kcm=&kcjlmc=")).GetProperty("result").GetString());
        // The member's list returns the booking under id 301 together with the course time it was
        // made for.
        JsonElement[] mine = Rows(await Get($"Service/GetMyKCList?memberbh=M001&kcjl={Q("王教练")}&kcmc={Q("瑜伽")}"), "msg");
        Assert.Contains(mine, r => r.GetProperty("id").GetInt32() == 301 && r.GetProperty("kcmxid").GetInt32() == kcmxid);
    }

    [Fact]
    public async Task SignIn_SetsTheBookingsSignInDate()
    {
        await Seeded();
        int kcmxid = await TimeId(Days[3]);
        await Get("Service/BookCourse?courselists=" + Q(Booking(302, kcmxid, "M001")));
        // The sign-in time travels in the query string, and 09:05 on Days[3] is read back below.
        JsonElement answer = await Get($"Service/SignIn?ydid=302&kcmxid={kcmxid}&qdrq={Q(Days[3] + " 09:05:00")}&hybh=M001");
        Assert.Equal("ok", answer.GetProperty("result").GetString());
        JsonElement signed = Rows(await Get($"Service/GetMyKCList?memberbh=M001&kcjl={Q("王教练")}&kcmc={Q("瑜伽")}"), "msg")
            .First(r => r.GetProperty("id").GetInt32() == 302);
        // Both sides are parsed to DateTime, so the comparison does not depend on how the server
        // formats qdrq. InvariantCulture parses the answer the same way on any test machine.
        Assert.Equal(DateTime.Parse(Days[3] + " 09:05:00"), DateTime.Parse(signed.GetProperty("qdrq").GetString(), System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public async Task GetCourseList_ListsTheCourseTimesStillToBook()
    {
        await Seeded();
        // M009 has no card or bookings, and all four of K1's seeded times are listed, each kssj
        // showing only the clock time.
        JsonElement[] rows = Rows(await Get($"Service/GetCourseList?kcjl={Q("王教练")}&kcmch={Q("瑜伽")}&sjjlid=1&hybh=M009"), "msg");
        Assert.Equal(Days.Length, rows.Length);
        Assert.All(rows, r => Assert.Equal("瑜伽", r.GetProperty("kcmch").GetString()));
        Assert.All(rows, r => Assert.Equal("09:00:00", r.GetProperty("kssj").GetString()));
        // Both of K2's times on Days[1] are listed, including the second one with tq 30. Order
        // makes the check independent of the server's row order.
        JsonElement[] dance = Rows(await Get($"Service/GetCourseList?kcjl={Q("钱教练")}&kcmch={Q("舞蹈")}&sjjlid=1&hybh=M009"), "msg");
        Assert.Equal(new[] { "18:00:00", "19:00:00" }, dance.Select(r => r.GetProperty("kssj").GetString()).Order());
    }

    [Fact]
    public async Task GetCourses_ListsOneMembersCards()
    {
        await Seeded();
        // Card() sends no member name, so hyxm must come from M001's member record.
        JsonElement card = Rows(await Get("Service/GetCourses?memberid=M001"), "msg").Single(r => r.GetProperty("id").GetInt32() == 1);
        Assert.Equal("张三", card.GetProperty("hyxm").GetString());
        Assert.Equal(8, card.GetProperty("sysl").GetInt32());
        // An unknown member answers the text [] rather than an error.
        Assert.Equal("[]", (await Get("Service/GetCourses?memberid=nobody")).GetProperty("msg").GetString());
    }

    [Fact]
    public async Task PostData_SyncsBookingsThroughTheirLifeAndGetdataHandsOutTheUnconfirmed()
    {
        await Seeded();
        int kcmxid = await TimeId(Days[1]);
        string card = Card(2, "M001", "普拉提", 5);
        // A single call syncs a new card with sjjl id 2 and a booking on it for M004, with
        // tablename listing both tables separated by ';'.
        string add = $"{{\"oper\":\"bookadd\",\"tablename\":\"sjjl;hyyd\",\"data_sjjl\":[{card}],\"data_hyyd\":[{{\"id\":401,\"kcmxid\":{kcmxid},\"hybh\":\"M004\",\"hyxm\":\"赵六\",\"sjjlid\":2}}]}}";
        Assert.Equal("ok", (await Post("Service/PostData", add)).GetProperty("result").GetString());
        Func<Task<JsonElement[]>> pending = async () => Rows(await Post("Service/PostData", "{\"oper\":\"getdata\",\"tablename\":\"hyyd\"}"), "data");
        // The unconfirmed booking shows up in getdata under a wlydid, which posthyyd uses below to
        // confirm it.
        JsonElement row = (await pending()).Single(r => r.GetProperty("hybh").GetString() == "M004");
        string wlydid = row.GetProperty("wlydid").GetString();

        // bookedit renumbers booking 401 to 402. booksure then sets its sign-in time, and the
        // coach list shows that time as text.
        await Post("Service/PostData", "{\"oper\":\"bookedit\",\"tablename\":\"hyyd\",\"oldid\":\"401\",\"newid\":\"402\"}");
        await Post("Service/PostData", $"{{\"oper\":\"booksure\",\"tablename\":\"hyyd\",\"id\":\"402\",\"rq\":\"{Days[1]} 09:01:00\"}}");
        JsonElement coach = Rows(await Get("Service/GetJlCourses?kcjl=" + Q("王教练")), "msg").Single(r => r.GetProperty("ydid").GetInt32() == 402);
        Assert.Equal($"{Days[1]} 09:01:00", coach.GetProperty("qdrq").GetString());

        // After posthyyd with the same wlydid marks the booking confirmed, getdata must stop
        // handing it out.
        await Post("Service/PostData", $"{{\"oper\":\"posthyyd\",\"tablename\":\"hyyd\",\"data_hyyd\":[{{\"wlydid\":{wlydid},\"ydid\":\"402\",\"ydzt\":1,\"ydxx\":\"已确认\",\"hybh\":\"M004\",\"kcmxid\":{kcmxid},\"sjjlid\":\"2\"}}]}}");
        Assert.DoesNotContain(await pending(), r => r.GetProperty("wlydid").GetString() == wlydid);

        // bookdel is given the card id 2, and both the card and booking 402 disappear from the
        // lists.
        await Post("Service/PostData", "{\"oper\":\"bookdel\",\"tablename\":\"hyyd\",\"id\":\"2\"}");
        Assert.DoesNotContain(Rows(await Get("Service/GetJlCourses?kcjl=" + Q("王教练")), "msg"), r => r.GetProperty("ydid").GetInt32() == 402);
        Assert.DoesNotContain(Rows(await Get("Service/GetCourses?memberid=M001"), "msg"), r => r.GetProperty("xmmch").GetString() == "普拉提");
    }

    [Fact]
    public async Task PostData_AddsAndDeletesACourse()
    {
        await Seeded();
        string course = "{\"oper\":\"classadd\",\"tablename\":\"hykc;hykcmx\",\"data_hykc\":[" + Course("K9", "动感单车", "赵教练") + "],"
            + $"\"data_hykcmx\":[{{\"kcid\":\"K9\",\"xh\":1,\"rq\":\"{Days[1]}\",\"kssj\":\"{Days[1]} 18:00:00\",\"jssj\":\"{Days[1]} 19:00:00\",\"rs\":5,\"tq\":0,\"bz\":\"\"}}]}}";
        Func<Task<JsonElement[]>> times = async () => Rows(await Get($"Service/GetCourseList?kcjl={Q("赵教练")}&kcmch={Q("动感单车")}&sjjlid=1&hybh=M001"), "msg");
        // Posting the same course twice must still leave a single time row for it.
        await Post("Service/PostData", course);
        await Post("Service/PostData", course);
        Assert.Single(await times(), r => r.GetProperty("kcmch").GetString() == "动感单车");
        // Deleting course K9 by id also removes its times from GetCourseList.
        await Post("Service/PostData", "{\"oper\":\"classdel\",\"tablename\":\"hykc\",\"id\":\"K9\"}");
        Assert.DoesNotContain(await times(), r => r.GetProperty("kcmch").GetString() == "动感单车");
    }

    [Fact]
    public async Task MemberSubscribe_SampleProductsNeedAToken()
    {
        HttpClient client = await WithToken();
        // Member 2 names a product in PostTest, while an unknown member 9 gets a 404.
        Assert.Contains("Tomato Soup", (await Get("MemberSubscribe/GetAllProducts?memberid=1", client)).GetProperty("data").GetString());
        Assert.Equal("Yo-yo", (await Post("MemberSubscribe/PostTest", "{\"memberid\":\"2\"}", client)).GetProperty("name").GetString());
        var unknown = await client.PostAsync(Api + "MemberSubscribe/PostTest", new StringContent("{\"memberid\":\"9\"}", System.Text.Encoding.UTF8, "application/json"));
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
    }

    [Fact]
    public async Task MemberSubscribe_ListsSyncsBooksAndSignsIn()
    {
        await Seeded();
        HttpClient client = await WithToken();
        string member = "{\"oper\":\"hyxxadd\",\"tablename\":\"hyxx\",\"data_hyxx\":[{\"hykh\":\"M005\",\"hyxm\":\"周五\",\"mm\":\"5\"}]}";
        // MemberSubscribe/Post takes the same bodies as Service/PostData but answers with a status
        // field instead of result.
        Assert.Equal("ok", (await Post("MemberSubscribe/Post", member, client)).GetProperty("status").GetString());
        string card = "{\"oper\":\"sjjladd\",\"tablename\":\"sjjl\",\"data_sjjl\":[" + Card(5, "M005", "瑜伽", 3) + "]}";
        await Post("MemberSubscribe/Post", card, client);
        // M005 holds only the card synced just above, so Single holds.
        Assert.Equal("周五", Rows(await Get("MemberSubscribe/GetCourses?memberid=M005", client), "data").Single().GetProperty("hyxm").GetString());
        Assert.Equal("ok", (await Get("MemberSubscribe/GetKCType", client)).GetProperty("status").GetString());
        string course = "{\"oper\":\"classadd\",\"tablename\":\"hykc;hykcmx\",\"data_hykc\":[" + Course("K6", "拳击", "孙教练") + "],\"data_hykcmx\":["
            + string.Join(",", new[] { 18, 19 }.Select(h => $"{{\"kcid\":\"K6\",\"xh\":{h},\"rq\":\"{Days[1]}\",\"kssj\":\"{Days[1]} {h}:00:00\",\"jssj\":\"{Days[1]} {h + 1}:00:00\",\"rs\":5,\"tq\":0,\"bz\":\"\"}}")) + "]}";
        await Post("MemberSubscribe/Post", course, client);
        JsonElement times = await Handler($"oper=getsubscribeinfo&kcrq={Days[1]}&kcm={Q("拳击")}&kcjlmc={Q("孙教练")}");
        // K6's two times come back from getsubscribeinfo as hour ranges in start order.
        Assert.Equal(new[] { "18:00-19:00", "19:00-20:00" }, Rows(times, "ReContent").Select(r => r.GetProperty("timerange").GetString()));

        // TimeId reads K1 on Days[1] again, so booking 501 is on 瑜伽 with 王教练, which the coach
        // lists below query.
        int kcmxid = await TimeId(Days[1]);
        string booking = $"{{\"oper\":\"bookadd\",\"tablename\":\"hyyd\",\"data_hyyd\":[{{\"id\":501,\"kcmxid\":{kcmxid},\"hybh\":\"M005\",\"hyxm\":\"周五\",\"sjjlid\":5}}]}}";
        // BookCourse and SignIn are POSTs with their data in the query string and no body. The
        // answer returns the booked rows in hyyddata.
        JsonElement booked = await Json(await client.PostAsync(Api + "MemberSubscribe/BookCourse?courselists=" + Q(booking), null));
        Assert.Contains(Rows(booked, "hyyddata"), r => r.GetProperty("hybh").GetString() == "M005");
        Assert.Contains(Rows(await Get("MemberSubscribe/GetJlCourses?kcjl=" + Q("王教练"), client), "data"), r => r.GetProperty("ydid").GetInt32() == 501);
        Assert.Contains(Rows(await Get($"MemberSubscribe/GetMemberSubscribe?kcm=All&kcjlmc={Q("王教练")}", client), "data"), r => r.GetProperty("ydid").GetInt32() == 501);
        JsonElement[] dance = Rows(await Get($"MemberSubscribe/GetCourseList?kcjl={Q("钱教练")}&kcmch={Q("舞蹈")}&sjjlid=5&hybh=M005", client), "data");
        Assert.Equal(new[] { "18:00:00", "19:00:00" }, dance.Select(r => r.GetProperty("kssj").GetString()).Order());

        JsonElement signIn = await Json(await client.PostAsync(Api + $"MemberSubscribe/SignIn?ydid=501&kcmxid={kcmxid}&qdrq={Q(Days[1] + " 09:02:00")}&hybh=M005", null));
        Assert.Equal("ok", signIn.GetProperty("status").GetString());
        JsonElement mine = Rows(await Get($"MemberSubscribe/GetMyKCList?memberbh=M005&kcjl={Q("王教练")}&kcmc={Q("瑜伽")}", client), "data").Single();
        // The member's list returns qdrq as the exact text "yyyy-MM-dd HH:mm:ss" that was sent.
        Assert.Equal($"{Days[1]} 09:02:00", mine.GetProperty("qdrq").GetString());
    }
}
