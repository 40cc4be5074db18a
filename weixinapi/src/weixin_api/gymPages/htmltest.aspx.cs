/*
 * Page code-behind whose load handler is empty, so the output comes from markup alone.
 */
using System;
using System.Web;
using System.Web.UI;

namespace weixin_api.gymPages
{
    public partial class htmltest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
