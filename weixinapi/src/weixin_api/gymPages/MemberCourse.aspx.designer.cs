namespace weixin_api.gymPages
{
    public partial class MemberCourse
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField hidhykh;
        protected global::System.Web.UI.WebControls.HiddenField hidtimeStamp;
        protected global::System.Web.UI.WebControls.HiddenField hidnonce;
        protected global::System.Web.UI.WebControls.HiddenField hidstaffid;
        protected global::System.Web.UI.WebControls.HiddenField hidsignature;
        protected global::System.Web.UI.WebControls.HiddenField hidtoken;
        protected global::System.Web.UI.WebControls.HiddenField hidjumphybh;
        protected global::System.Web.UI.WebControls.HiddenField updatebh;
        protected global::System.Web.UI.WebControls.HiddenField updatetype;
    }
}
