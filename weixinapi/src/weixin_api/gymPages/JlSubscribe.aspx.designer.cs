namespace weixin_api.gymPages
{
    public partial class JlSubscribe
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField hidjumpjl;
        protected global::System.Web.UI.WebControls.HiddenField hidjlid;
        protected global::System.Web.UI.WebControls.HiddenField hidtokenjl;
    }
}
