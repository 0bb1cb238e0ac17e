/*
 * Technology holds a technology's id and name and forwards inserting and listing to its own
 * DBServices. Only techName is written on insert.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;

public class Technology
{
    public int techId { get; set; }
    public string techName { get; set; }
    private DBServices db = new DBServices();
    public Technology()
	{
	}
    #region methods
    public void Add()
    {
        db.AddTechnologies(this);
    }
    public DataTable AllTechnologies() {
        return db.GetTechnologies();
    }
    #endregion
}
