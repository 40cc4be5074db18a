namespace weixin_api
{
    public partial class selectMenu
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
