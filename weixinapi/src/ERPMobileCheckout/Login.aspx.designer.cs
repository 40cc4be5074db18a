namespace ERPMobileCheckout
{
    public partial class Login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm cd_form;
        protected global::System.Web.UI.WebControls.HiddenField hidagenttype;
        protected global::System.Web.UI.WebControls.HiddenField hidlogintype;
        protected global::System.Web.UI.WebControls.HiddenField hidBusinessNum;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox checkboxcmember;
        protected global::System.Web.UI.HtmlControls.HtmlInputText username;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword password;
        protected global::System.Web.UI.WebControls.Button login;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblVer;
    }
}
