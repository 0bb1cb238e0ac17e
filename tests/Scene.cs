/*
 * Builds one fresh center with a counsellor, a technology, a room and a faculty member through the
 * library. It also offers helpers that add batches, build and store slots, and probe the room for
 * clashes. Each object is added first, and its id is then read back from a listing by its unique
 * name so that later objects and helpers can refer to it. The center goes first because the others
 * take it as their center once its id is known.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using Npgsql;

// A center of its own with a counsellor, a technology, a room and a faculty member, made through the library.
public class Scene
{
    public Center Center = new Center { center_name = Unique("Center"), center_city = "Pune", contact_info = "020-555" };
    public Counsellor Counsellor = new Counsellor { co_name = "Asha", co_uname = Unique("asha"), co_pass = "secret" };
    public Technology Technology = new Technology { techName = Unique("C#") };
    public Room Room = new Room { roomName = Unique("Lab"), supportTech = "C#", Strength = 30 };
    public Faculty Faculty = new Faculty { FacName = Unique("Ravi"), Uname = "ravi", Pass = "pw", Technologies = "C#" };

    public Scene()
    {
        Center.Add();
        Center.center_id = Id(Center.AllCenters(), "Center_name", Center.center_name, "Center_id");
        // All three share the one Center object, whose center_id was just filled in.
        Counsellor.center = Room.center = Faculty.center = Center;
        Counsellor.Add();
        Counsellor.co_id = Id(Counsellor.AllCounsellors(), "co_uname", Counsellor.co_uname, "co_id");
        Technology.Add();
        Technology.techId = Id(Technology.AllTechnologies(), "techName", Technology.techName, "techId");
        Room.Add();
        Room.roomId = Id(Room.AllRooms(), "roomName", Room.roomName, "roomId");
        Faculty.Add();
        // FacID is stored so that AddBatch can pass it as the batch's facId.
        Faculty.FacID = Id(Faculty.AllFaculty(Center.center_id), "FacName", Faculty.FacName, "FacId");
    }

    public static string Unique(string name)
    {
        // Takes eight hex characters of a new GUID, so a name becomes, for example, Lab- followed
        // by those characters.
        return name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    public static DataRow Row(DataTable table, string column, string value)
    {
        // SingleOrDefault gives null when nothing matches and throws when more than one row
        // matches, so callers rely on the unique names. Id then fails on a null row.
        return table.Rows.Cast<DataRow>().SingleOrDefault(r => r[column].ToString() == value);
    }

    static int Id(DataTable table, string column, string value, string idColumn)
    {
        return Convert.ToInt32(Row(table, column, value)[idColumn]);
    }

    public Batch AddBatch(string status)
    {
        Batch batch = new Batch { BatchName = Unique("Batch"), BatchDays = "Mon,Wed", facId = Faculty.FacID,
            StartDate = new DateTime(2027, 1, 4), center = Center, BatchStatus = status,
            technology = Technology, counsellor = Counsellor };
        batch.Add();
        batch.BatchId = Convert.ToInt32(Row(batch.AllBatches(Center.center_id), "bacthName", batch.BatchName)["BatchId"]);
        return batch;
    }

    public BatchSchedule Slot(Batch batch, string day, string start, string end)
    {
        return new BatchSchedule { batchId = batch.BatchId, day = day, startTime = start, endTime = end, roomId = Room.roomId };
    }

    public void Schedule(params BatchSchedule[] slots)
    {
        // All slots go to Add in one list, and the tests show that a later Add for a batch
        // replaces its earlier slots.
        new BatchSchedule().Add(new List<BatchSchedule>(slots));
    }

    public bool Free(string day, string start, string end)
    {
        BatchSchedule slot = new BatchSchedule { day = day, startTime = start, endTime = end, roomId = Room.roomId };
        // The probe slot is both the receiver and the argument, and the center id scopes the
        // search.
        return slot.checkBatchSchedule(slot, Center.center_id);
    }

    // AddCenter stores no password, so the site's database holds it; the test sets it itself.
    public void SetCenterPassword(string password)
    {
        // Reads the connection string named con from the application config and updates the row
        // directly with Npgsql.
        using (NpgsqlConnection con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString))
        using (NpgsqlCommand cmd = new NpgsqlCommand("update Tbl_Center set password=@pass where Center_id=@id", con))
        {
            cmd.Parameters.AddWithValue("pass", password);
            cmd.Parameters.AddWithValue("id", Center.center_id);
            con.Open();
            cmd.ExecuteNonQuery();
        }
    }
}
