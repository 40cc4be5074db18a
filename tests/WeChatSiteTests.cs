/*
 * Drives the WeChat site's pages and its GetDataHandler.ashx over HTTP, most tests starting from
 * the seeded members M001 and M002, coach J001 and courses K1 and K2. Logging in through PostBack
 * leaves a cookie in a Client(true) instance. Later page fetches with that same client read the
 * hidden fields the page fills for that user, and those values are fed back as handler query
 * parameters, the way a browser page would use them. Anonymous clients check redirects and
 * refusals, and the password tests sync fresh accounts so the seeded logins stay valid.
 */
using System.Net;
using System.Text.Json;
using Xunit;
using static GymTests.Site;

namespace GymTests;

/// <summary>The WeChat site.</summary>
public class WeChatSiteTests
{
    /// <summary>
    /// The client's cookie goes along with the request. A redirect makes GetStringAsync throw,
    /// because Client does not follow redirects and a 302 is not a success status.
    /// </summary>
    static async Task<string> Page(HttpClient client, string page) => await client.GetStringAsync(WeChat + page);

    [Fact]
    public async Task Login_SendsMembersAndCoachesToTheirPages()
    {
        await Seeded();
        // A good login answers 302, and the Location header, which carries the member number in
        // bh, shows the target page.
        HttpResponseMessage member = await Login(Client(true), "member", "M001", "111");
        Assert.Equal(HttpStatusCode.Found, member.StatusCode);
        Assert.EndsWith("gymPages/MemberCourse.aspx?bh=M001", member.Headers.Location.ToString());
        // The type comes from the value the login page renders in hidlogintype, and that default
        // must lead to the coach page.
        string page = await Page(Client(), "login.aspx");
        HttpResponseMessage coach = await Login(Client(true), Field(page, "hidlogintype"), "J001", "222");
        Assert.Contains("gymPages/StudentSubscribe.aspx?jlid=", coach.Headers.Location.ToString());
        // The jlid in the coach redirect ends with the coach's name, URL-encoded, and not with
        // J001.
        Assert.EndsWith("王教练", WebUtility.UrlDecode(coach.Headers.Location.ToString()));
        Assert.Equal("1.0.0", Field(page, "lblVer").Trim());
    }

    [Fact]
    public async Task Login_ShowsWhyItRefuses()
    {
        await Seeded();
        // The cases are an empty user name, an empty type, and a wrong password for each login
        // type. The coach case logs in by name rather than by J001.
        foreach (var (type, user, password, message) in new[] {
            ("member", "", "111", "登录账户不能为空！"), ("", "M001", "111", "请选择登录类型！"),
            ("member", "M001", "wrong", "用户名或密码错误！"), ("jl", "王教练", "wrong", "用户名或密码错误！") })
        {
            HttpResponseMessage answer = await Login(Client(true), type, user, password);
            // A refused login stays on the page with 200 and shows its reason in spanTitle,
            // whereas a success is a 302.
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            Assert.Equal(message, Field(await answer.Content.ReadAsStringAsync(), "spanTitle"));
        }
    }

    [Fact]
    public async Task Err_ShowsTheErrorAndGoesBackToLogin()
    {
        HttpClient client = Client(true);
        Assert.Equal("出错了", Field(await Page(client, "err.aspx?err=" + Q("出错了")), "Label_err"));
        // Field's regex stops at the first '<'. If the label's '<' were not HTML-encoded, the
        // capture would end before it and this equality would fail.
        Assert.Equal("数量<1", Field(await Page(client, "err.aspx?err=" + Q("数量<1")), "Label_err"));
        // PostBack fetches err.aspx again to get its view state, and the Button1 click then
        // redirects to login.
        HttpResponseMessage back = await PostBack(client, "err.aspx", ("Button1", "返回"));
        Assert.EndsWith("login.aspx", back.Headers.Location.ToString());
    }

    [Fact]
    public async Task PagesBehindBasePage_FillTheirFieldsForTheLoggedInUser()
    {
        await Seeded();
        HttpClient anonymous = Client(true);
        // With no login cookie, a page behind the base page redirects to login instead of
        // rendering.
        HttpResponseMessage refused = await anonymous.GetAsync(WeChat + "gymPages/MemberCourse.aspx");
        Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
        Assert.EndsWith("login.aspx", refused.Headers.Location.ToString());

        HttpClient member = Client(true);
        await Login(member, "member", "M001", "111");
        string course = await Page(member, "gymPages/MemberCourse.aspx?bh=M001");
        Assert.Equal("M001", Field(course, "hidjumphybh"));
        Assert.Equal("M001", Field(course, "updatebh"));
        Assert.Equal("member", Field(course, "updatetype"));
        // The hidden hidhykh value is sent to getcourses without a login. Single requires that the
        // member holds exactly one card at this point.
        string cards = Rows(await Handler("oper=getcourses&memberid=" + Q(Field(course, "hidhykh"))), "ReContent").Single().GetProperty("xmmch").GetString();
        Assert.Equal("瑜伽", cards);

        string subscribe = await Page(member, $"gymPages/MemberSubscribe.aspx?kcjl={Q("王教练")}&kcmch={Q("瑜伽")}&jlid=1&hybh=M001&jumpbh=M001");
        Assert.Equal("张三", Field(subscribe, "hidhyxm"));
        Assert.Equal("王教练", Field(subscribe, "jumpkcjl"));
        string mine = await Page(member, $"gymPages/MySubscribe.aspx?hyno=M001&jl={Q("王教练")}&kc={Q("瑜伽")}&jumpjlid=1&jumpkcmch={Q("瑜伽")}&jumpkcjl={Q("王教练")}");
        Assert.Equal("M001", Field(mine, "jmhybh"));
        Assert.NotEmpty(Field(await Page(member, "gymPages/MySubscribeList.aspx"), "hidsubcribemember"));
        Assert.Equal("M001", Field(await Page(member, "gymPages/NewMySubscribe.aspx"), "hidmemberinfo_new"));
        Assert.Equal("M001", Field(await Page(member, "gymPages/Test.aspx"), "hidhykh"));
        // Test2 takes the member from the bh query, so it shows M002 even though the session
        // belongs to M001.
        Assert.Equal("M002", Field(await Page(member, "gymPages/Test2.aspx?bh=M002"), "hidjumphybh"));

        HttpClient coach = Client(true);
        await Login(coach, "jl", "J001", "222");
        string student = await Page(coach, "gymPages/StudentSubscribe.aspx?jlid=" + Q("王教练"));
        Assert.Equal("王教练", Field(student, "updatejlname"));
        Assert.Equal("J001", Field(student, "updateygbh"));
        Assert.Equal("王教练", Field(student, "hidkcjl"));
        Assert.Equal("王教练", Field(await Page(coach, "gymPages/JlSubscribe.aspx"), "hidjumpjl"));
    }

    [Fact]
    public async Task UpdatePwd_ChecksTheOldPasswordThenChangesIt()
    {
        await Seeded();
        // A fresh member M003 is synced so that changing its password leaves the M001 and M002
        // logins used elsewhere untouched.
        await Post("Service/PostData", "{\"oper\":\"hyxxadd\",\"tablename\":\"hyxx\",\"data_hyxx\":[{\"hykh\":\"M003\",\"hyxm\":\"王五\",\"mm\":\"old\"}]}");
        HttpClient member = Client(true);
        await Login(member, "member", "M003", "old");
        // The first case is a mismatched confirmation and the second a wrong old password. Each is
        // refused with its own message before anything is stored.
        foreach (var (oldpwd, newpwd, confirm, message) in new[] { ("old", "a", "b", "两次密码不相同！"), ("bad", "new", "new", "密码错误，请重新输入！") })
        {
            HttpResponseMessage refused = await PostBack(member, "gymPages/UpdatePwd.aspx", ("oldpwd", oldpwd), ("newpwd", newpwd), ("confirmpwd", confirm), ("btnUpdatePwd", "修改"));
            Assert.Equal(message, Field(await refused.Content.ReadAsStringAsync(), "spanTitle"));
        }
        await PostBack(member, "gymPages/UpdatePwd.aspx", ("oldpwd", "old"), ("newpwd", "new"), ("confirmpwd", "new"), ("btnUpdatePwd", "修改"));
        // Logging in with the new password on a separate client shows the change was stored, not
        // only held in the session.
        Assert.Equal(HttpStatusCode.Found, (await Login(Client(true), "member", "M003", "new")).StatusCode);
    }

    [Fact]
    public async Task UpdatePw_ChangesACoachsPasswordAndGoesBack()
    {
        await Seeded();
        await Post("Service/PostData", "{\"oper\":\"ygxxadd\",\"tablename\":\"ygxx\",\"data_ygxx\":[{\"bh\":\"J003\",\"ygmc\":\"钱教练\",\"mm\":\"old\",\"zt\":\"正常\"}]}");
        HttpClient client = Client(true);
        // The page takes the account from its query string, so this client changes J003's password
        // without logging in.
        string page = $"gymPages/UpdatePw.aspx?bh=J003&type=jl&name={Q("钱教练")}";
        HttpResponseMessage wrong = await PostBack(client, page, ("oldpwd", "bad"), ("newpwd", "new"), ("confirmpwd", "new"), ("btnUpdatePwd", "修改"));
        Assert.Equal("密码错误，请重新输入！", Field(await wrong.Content.ReadAsStringAsync(), "spanTitle"));
        await PostBack(client, page, ("oldpwd", "old"), ("newpwd", "new"), ("confirmpwd", "new"), ("btnUpdatePwd", "修改"));
        Assert.Equal(HttpStatusCode.Found, (await Login(Client(true), "jl", "J003", "new")).StatusCode);

        // With type=jl the back button leads to the coach page; with type=member it leads to
        // MemberCourse for the given bh.
        HttpResponseMessage back = await PostBack(client, page, ("btnBack", "返回"));
        Assert.Contains("StudentSubscribe.aspx?jlid=", back.Headers.Location.ToString());
        HttpResponseMessage memberBack = await PostBack(client, "gymPages/UpdatePw.aspx?bh=M001&type=member&name=x", ("btnBack", "返回"));
        Assert.EndsWith("MemberCourse.aspx?bh=M001", memberBack.Headers.Location.ToString());
    }

    [Fact]
    public async Task GetDataHandler_BooksListsSignsInAndCancels()
    {
        await Seeded();
        HttpClient member = Client(true);
        await Login(member, "member", "M001", "111");
        string subscribe = await Page(member, $"gymPages/MemberSubscribe.aspx?kcjl={Q("王教练")}&kcmch={Q("瑜伽")}&jlid={Q("1")}&hybh=M001&jumpbh=M001");
        // The query is built from the hidden fields the subscribe page filled for the logged-in
        // member.
        string list = $"oper=getcourselist&kcjl={Q(Field(subscribe, "hidjl"))}&kcmch={Q(Field(subscribe, "hidmch"))}&sjjlid={Q(Field(subscribe, "hidsjid"))}&hybh={Q(Field(subscribe, "hidhybh"))}";
        JsonElement[] times = Rows(await Handler(list), "ReContent");
        // Three rows are expected here, while the Web API's GetCourseList returns all four of K1's
        // seeded times for M009.
        Assert.Equal(3, times.Length);
        int mxid = times[0].GetProperty("mxid").GetInt32();

        string booking = $"{{\"oper\":\"wx_bookadd\",\"tablename\":\"hyyd\",\"data_hyyd\":[{{\"id\":0,\"kcmxid\":{mxid},\"hybh\":\"M001\",\"hyxm\":\"张三\",\"sjjlid\":1,\"state\":1}}]}}";
        Assert.Equal("success", (await Handler("oper=bookcourse&courselists=" + Q(booking), member)).GetProperty("ReState").GetString());
        Assert.Equal("done", Rows(await Handler(list), "ReContent").Single(r => r.GetProperty("mxid").GetInt32() == mxid).GetProperty("isdone").GetString());
        string myList = "oper=getmysubscribelist&memberbh=" + Q(Field(await Page(member, "gymPages/MySubscribeList.aspx"), "hidsubcribemember"));
        // The memberbh comes from the page's hidden field. The bare M001 is refused on the next
        // line, so the hidden value must differ from the member number.
        JsonElement mine = Rows(await Handler(myList), "ReContent").Single(r => r.GetProperty("kcmxid").GetInt32() == mxid && r.GetProperty("id").GetInt32() == 0);
        int hyydid = mine.GetProperty("hyydid").GetInt32();
        Assert.Equal("error", (await Handler("oper=getmysubscribelist&memberbh=M001")).GetProperty("ReState").GetString());
        // The new booking appears in PostData's getdata list under its web booking id, which
        // equals hyydid.
        JsonElement[] pending = Rows(await Post("Service/PostData", "{\"oper\":\"getdata\",\"tablename\":\"hyyd\"}"), "data");
        Assert.Contains(pending, r => r.GetProperty("wlydid").GetString() == hyydid.ToString());
        HttpClient coach = Client(true);
        await Login(coach, "jl", "J001", "222");
        Assert.Contains(Rows(await Handler("oper=getmemberinfo&mxid=" + mxid, coach), "ReContent"), r => r.GetProperty("hyxm").GetString() == "张三");
        // Every one of these opers answers 未登录 when no login cookie comes with the request.
        foreach (string query in new[] { "oper=bookcourse&courselists=" + Q(booking), "oper=getmemberinfo&mxid=" + mxid, $"oper=signin&ydid={hyydid}&kcmxid={mxid}", "oper=cancelsignin&ydid=" + hyydid })
        {
            Assert.Equal("未登录", (await Handler(query)).GetProperty("ReContent").GetString());
        }

        string mySubscribe = await Page(member, $"gymPages/MySubscribe.aspx?hyno=M001&jl={Q("王教练")}&kc={Q("瑜伽")}&jumpjlid=1&jumpkcmch=x&jumpkcjl=x");
        JsonElement[] kclist = Rows(await Handler($"oper=getmykclist&memberbh={Q(Field(mySubscribe, "hidmemberinfo"))}&kcjl={Q(Field(mySubscribe, "hidjl"))}&kcmc={Q(Field(mySubscribe, "hidkc"))}"), "ReContent");
        Assert.Contains(kclist, r => r.GetProperty("hyydid").GetInt32() == hyydid);

        Assert.Equal("success", (await Handler($"oper=signin&ydid={hyydid}&kcmxid={mxid}", coach)).GetProperty("ReState").GetString());
        // The same hyydid links the coach's sign-in to the member's cancel below, and each shows
        // its state as 0 afterwards.
        Assert.Equal(0, Rows(await Handler("oper=getmemberinfo&mxid=" + mxid, coach), "ReContent").Single(r => r.GetProperty("hyydid").GetInt32() == hyydid).GetProperty("qdstate").GetInt32());
        Assert.Equal("success", (await Handler("oper=cancelsignin&ydid=" + hyydid, member)).GetProperty("ReState").GetString());
        Assert.Equal(0, Rows(await Handler(myList), "ReContent").Single(r => r.GetProperty("hyydid").GetInt32() == hyydid).GetProperty("cancelstate").GetInt32());
    }

    [Fact]
    public async Task GetDataHandler_CoachViews()
    {
        await Seeded();
        // getkctype needs no login. RuleTests shows that both mch and jl must be non-empty, so x
        // fills mch.
        Assert.Equal("瑜伽", Rows(await Handler($"oper=getkctype&mch=x&jl={Q("王教练")}"), "ReContent").Single().GetProperty("xmmch").GetString());
        HttpClient coach = Client(true);
        await Login(coach, "jl", "J001", "222");
        // hidjlid on the coach page holds the value that getjlcourses and getmembersubscribe take
        // as the coach.
        string jl = Field(await Page(coach, "gymPages/JlSubscribe.aspx"), "hidjlid");
        // Booking 601 is written through the Web API, so the handler's coach views must read what
        // the API stored.
        await Get("Service/BookCourse?courselists=" + Q($"{{\"oper\":\"bookadd\",\"tablename\":\"hyyd\",\"data_hyyd\":[{{\"id\":601,\"kcmxid\":{await TimeId(Days[1])},\"hybh\":\"M001\",\"hyxm\":\"张三\",\"ydrq\":\"{Days[1]}\",\"sjjlid\":1}}]}}"));
        Assert.Contains(Rows(await Handler("oper=getjlcourses&kcjl=" + Q(jl)), "ReContent"), r => r.GetProperty("ydid").GetInt32() == 601);
        Assert.Contains(Rows(await Handler("oper=getmembersubscribe&kcm=All&kcjlmc=" + Q(jl)), "ReContent"), r => r.GetProperty("ydid").GetInt32() == 601);
        JsonElement[] days = Rows(await Handler($"oper=loadkcdatetime&mch={Q("瑜伽")}&jl={Q("王教练")}"), "ReContent");
        // Days holds today −1, +1, +2 and +3. loadkcdatetime is expected to list the first three
        // and not Days[3].
        Assert.Equal(new[] { Days[0], Days[1], Days[2] }, days.Select(d => d.GetProperty("rq").GetString()));
        Assert.Equal("09:00-10:00", Rows(await Handler($"oper=getsubscribeinfo&kcrq={Days[1]}&kcm={Q("瑜伽")}&kcjlmc={Q("王教练")}"), "ReContent").Single().GetProperty("timerange").GetString());
    }

    [Fact]
    public async Task InterfaceTest_AnswersWeChatsUrlCheckAndEchoesTextMessages()
    {
        // The three values are sorted ordinally, concatenated, SHA-1 hashed and hex-encoded in
        // lowercase. The first value must match the site's WeChatToken setting for the echo to
        // come back.
        string[] signed = { "YOUR_TOKEN", "1700000000", "nonce1" }; // the WeChatToken setting of the site's Web.config
        Array.Sort(signed, string.CompareOrdinal);
        string signature = Convert.ToHexStringLower(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(string.Concat(signed))));
        Assert.Equal("abc123", await Client().GetStringAsync(WeChat + $"interfaceTest.ashx?signature={signature}&timestamp=1700000000&nonce=nonce1&echostr=abc123"));
        // Without signature, timestamp and nonce, the echo string is not returned.
        Assert.Equal("", await Client().GetStringAsync(WeChat + "interfaceTest.ashx?echoStr=abc123"));
        // In the reply to a text message, ToUserName and FromUserName must be swapped and the
        // content echoed unchanged.
        string message = "<xml><ToUserName><![CDATA[gh_gym]]></ToUserName><FromUserName><![CDATA[openid1]]></FromUserName><CreateTime>1</CreateTime><MsgType><![CDATA[text]]></MsgType><Content><![CDATA[你好]]></Content><MsgId>1</MsgId></xml>";
        string reply = await (await Client().PostAsync(WeChat + "interfaceTest.ashx", new StringContent(message))).Content.ReadAsStringAsync();
        Assert.Contains("<ToUserName><![CDATA[openid1]]></ToUserName><FromUserName><![CDATA[gh_gym]]></FromUserName>", reply);
        Assert.Contains("<Content><![CDATA[你好]]></Content>", reply);
    }

    [Fact]
    public async Task CreateMenu_PostsTheMenuThatSelectMenuShows()
    {
        Assert.Contains("\"errcode\":0", await Client().GetStringAsync(WeChat + "createMenu.aspx?p=access_token"));
        Assert.Contains("会员登录", await Client().GetStringAsync(WeChat + "selectMenu.aspx"));
    }

    [Fact]
    public async Task TestPost_PostsGetdataToTheSyncApi()
    {
        // Only the 200 status is checked; what the page posts to the sync API is not inspected.
        HttpResponseMessage answer = await PostBack(Client(true), "gymPages/TestPost.aspx", ("testpost", "测试"));
        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
    }

    [Fact]
    public async Task GetTokenHandlerAndEmptyPages_Open()
    {
        Assert.Equal("Hello World", await Client().GetStringAsync(WeChat + "Ashx/GetTokenHandler.ashx"));
        Assert.Equal(HttpStatusCode.OK, (await Client().GetAsync(WeChat + "gymPages/htmltest.aspx")).StatusCode);
        // These pages only need to answer 200, including a postback of MemberYuyue's Button1.
        Assert.Equal(HttpStatusCode.OK, (await PostBack(Client(true), "gymPages/MemberYuyue.aspx", ("Button1", "预约"))).StatusCode);
    }
}
