namespace weixin_api.gymPages
{
    public partial class MemberSubscribe
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField hidjl;
        protected global::System.Web.UI.WebControls.HiddenField hidmch;
        protected global::System.Web.UI.WebControls.HiddenField texthidjl;
        protected global::System.Web.UI.WebControls.HiddenField texthidmch;
        protected global::System.Web.UI.WebControls.HiddenField hidsjid;
        protected global::System.Web.UI.WebControls.HiddenField innnerhidsjid;
        protected global::System.Web.UI.WebControls.HiddenField hidhybh;
        protected global::System.Web.UI.WebControls.HiddenField hidtokensubscribe;
        protected global::System.Web.UI.WebControls.HiddenField hidhyxm;
        protected global::System.Web.UI.WebControls.HiddenField jumpbh;
        protected global::System.Web.UI.WebControls.HiddenField jumpjlid;
        protected global::System.Web.UI.WebControls.HiddenField jumpkcmch;
        protected global::System.Web.UI.WebControls.HiddenField jumpkcjl;
        protected global::System.Web.UI.WebControls.HiddenField innerhidhybh;
        protected global::System.Web.UI.WebControls.HiddenField innerhidjl;
        protected global::System.Web.UI.WebControls.HiddenField innerhidmch;
    }
}
