namespace weixin_api.gymPages
{
    public partial class TestPost
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button testpost;
    }
}
