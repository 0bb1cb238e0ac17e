/*
 * Counsellor holds a counsellor's account and center, and hands inserting, listing and login to
 * its own DBServices instance.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;

/// <summary>
/// Counsellor Class
/// </summary>
public class Counsellor
{
    private DBServices db = new DBServices();
    public Counsellor()
	{
	}
 
    public int co_id { get; set; }
    public string co_name { get; set; }
    public string co_uname { get; set; }
    public string co_pass { get; set; }
    public Center center { get; set; }

    public int Login() {
        // All three fields of the struct local are assigned before it is passed on.
        // DBServices.login matches on uname and password and returns the first co_id, or 0.
        Login user;
        user.password = co_pass;
        user.uname =co_uname;
        user.type = "counsellor";
        return db.login(user);
    }
    #region  Add info
    /// <summary>
    /// center must be set first, because its center_id is inserted.
    /// </summary>
    public void Add()
    {
        db.AddCounsellors(this);
    }
    #endregion
    #region All Counsellor info
    public DataTable AllCounsellors()
    {
        return db.GetCounsellors();
    }
    #endregion
}
