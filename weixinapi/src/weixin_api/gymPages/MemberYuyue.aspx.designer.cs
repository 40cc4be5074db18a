namespace weixin_api.gymPages
{
    public partial class MemberYuyue
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
