/*
 * Faculty holds one faculty member's account, technologies text and center, and hands inserting
 * and per-center listing to its own DBServices instance.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;


/// <summary>
/// Summary description for Faculty
/// </summary>
public class Faculty
{
    public int FacID { get; set; }
    public string FacName { get; set; }
    public string Uname { get; set; }
    public string Pass { get; set; }
    public string Technologies { get; set; }
    public Center center { get; set; }
    private DBServices db = new DBServices();
	public Faculty()
	{
	}
    #region Method
    /// <summary>
    /// center must be set first, because its center_id is inserted.
    /// </summary>
    public void Add() {
        db.AddFaculty(this);
    }
    public DataTable AllFaculty(int center)
    {
        return db.GetAllFaculty(center);
    }
    #endregion
}
