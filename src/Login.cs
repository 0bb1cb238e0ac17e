/*
 * Login is a value type that bundles the username, password and user type passed to
 * DBServices.login.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public struct Login
{
    public string uname;
    public string password;
    public string type;
}
