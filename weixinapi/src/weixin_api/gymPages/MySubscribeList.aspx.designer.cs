namespace weixin_api.gymPages
{
    public partial class MySubscribeList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField hidsubcribemember;
        protected global::System.Web.UI.WebControls.HiddenField hidjl;
        protected global::System.Web.UI.WebControls.HiddenField hidkc;
        protected global::System.Web.UI.WebControls.HiddenField hidtokenmyyuyue;
        protected global::System.Web.UI.WebControls.HiddenField jmjl;
        protected global::System.Web.UI.WebControls.HiddenField jmkcmch;
        protected global::System.Web.UI.WebControls.HiddenField jmkcjl;
        protected global::System.Web.UI.WebControls.HiddenField jmhybh;
    }
}
