namespace weixin_api
{
    public partial class createMenu
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
