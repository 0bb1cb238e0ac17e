/*
 * Center holds a center's details and login fields, and hands inserting, listing and login checks
 * to its own DBServices instance.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
public class Center
{
    DBServices db = new DBServices();
    public int center_id { get; set; }
    public string center_name { get; set; }
    public string center_city { get; set; }
    public string contact_info { get; set; }
    public string password { get; set; }

    #region Add Center
    public void Add() {
        db.AddCenter(this);
    }
    #endregion

    #region All Centers
    public DataTable AllCenters()
    {
        return db.GetCenters();
    }
    #endregion

    #region Login
    /// <summary>
    /// Returns the matching Center_id, or 0 unless exactly one row has this center_name and
    /// password.
    /// </summary>
    public int login() {
        return db.centerLogin(this);
    }
    #endregion
}
