/*
 * Room holds a room's name, Strength, supported technology text and center, and forwards inserting
 * and listing to its own DBServices.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;

public class Room
{
    public int roomId { get; set; }
    public string roomName { get; set; }
    public Center center { get; set; }
    public int Strength { get; set; }
    public string supportTech { get; set; }
    private DBServices db = new DBServices();
	public Room()
	{
	}
    #region Method
    public void Add()
    {
        db.AddRooms(this);
    }
    /// <summary>
    /// Lists the rooms of every center, because this method takes no center filter.
    /// </summary>
    public DataTable AllRooms()
    {
        return db.GetAllRooms();
    }
    #endregion
}
