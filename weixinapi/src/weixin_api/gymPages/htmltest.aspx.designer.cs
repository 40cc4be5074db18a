namespace weixin_api.gymPages
{
    public partial class htmltest
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
