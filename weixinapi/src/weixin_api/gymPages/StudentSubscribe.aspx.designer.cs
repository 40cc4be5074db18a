namespace weixin_api.gymPages
{
    public partial class StudentSubscribe
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField updatejlname;
        protected global::System.Web.UI.WebControls.HiddenField updatelogintype;
        protected global::System.Web.UI.WebControls.HiddenField updateygbh;
        protected global::System.Web.UI.WebControls.HiddenField hidkcjl;
        protected global::System.Web.UI.WebControls.HiddenField hidtokenstudentyuyue;
        protected global::System.Web.UI.WebControls.HiddenField hidejumpjl;
    }
}
