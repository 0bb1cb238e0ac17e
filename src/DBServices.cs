/*
 * DBServices runs the SQL Server queries and updates behind the entity classes, each of which
 * creates its own instance. Every method of an instance shares one SqlConnection built from the
 * "con" connection string, and shares the cmd, da and dt fields, which each method overwrites
 * before use. Writes open the connection, execute, close it, and close again before rethrowing on
 * error. Reads use SqlDataAdapter.Fill, which opens and closes a closed connection by itself. The
 * batch methods depend on each other: saving a schedule deletes the old slots first, and some
 * status changes delete them too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

public class DBServices
{
    /// <summary>
    /// Every method reuses this connection and the cmd, da and dt fields, so calls on one instance
    /// must not overlap. A DataTable that a read has returned stays usable after the next call puts
    /// a new table in dt.
    /// </summary>
    SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["con"].ConnectionString);
    SqlCommand cmd;
    SqlDataAdapter da;
    DataTable dt;

    public DBServices()
	{

	}
    #region Add Center
    public void AddCenter( Center p)
    {
        // The values are positional, so the three parameters must line up in order with the
        // columns that the insert fills.
        cmd = new SqlCommand("insert into Tbl_Center values(@cname,@city,@info)", con);
        cmd.Parameters.AddWithValue("@cname", p.center_name);
        cmd.Parameters.AddWithValue("@city", p.center_city);
        cmd.Parameters.AddWithValue("@info", p.contact_info);
        
            // Close runs on both paths. A bare throw rethrows the same exception with its stack
            // trace, so the caller sees the database error. Every write method below uses this
            // same open, execute, close shape.
            try
            {  
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
            }
            catch (Exception ex)
            {
                con.Close();
                throw;
            }
    }
    #endregion

    public int centerLogin(Center cen) {
        da = new SqlDataAdapter("select Center_id from Tbl_Center where Center_name=@name and password=@pass", con);
        da.SelectCommand.Parameters.AddWithValue("@name", cen.center_name);
        da.SelectCommand.Parameters.AddWithValue("@pass", cen.password);
        dt = new DataTable();
        da.Fill(dt);
        // Exactly one match is needed. No row, or two or more rows with the same name and
        // password, both leave id at 0.
        int id = 0;
        if (dt.Rows.Count == 1)
        {
            id = Convert.ToInt32(dt.Rows[0]["Center_id"].ToString());
        }
        return id;
    }
    #region Get All Centers
    public DataTable GetCenters()
    {
        // Returns all columns, sorted by Center_name.
        cmd = new SqlCommand("select * from Tbl_Center order by Center_name", con);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion

    #region Add Counsellor information
    public void AddCounsellors(Counsellor c)
    {
        // c.center must not be null, because its center_id fills the last positional value.
        cmd = new SqlCommand("insert into Tbl_Counsellor values(@cname,@cuname,@pass,@cid)", con);
        cmd.Parameters.AddWithValue("@cname", c.co_name);
        cmd.Parameters.AddWithValue("@cuname", c.co_uname);
        cmd.Parameters.AddWithValue("@pass", c.co_pass);
        cmd.Parameters.AddWithValue("@cid", c.center.center_id);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch (Exception ex)
        {
            con.Close();
            throw;
        }

    }
    #endregion

    #region Get All Counsellors
    public DataTable GetCounsellors()
    {
        // The inner join keeps only counsellors whose Center_id matches a center row, and each
        // result row carries that center's columns as well.
        cmd = new SqlCommand("select co.*,cn.* from Tbl_Councellor as co inner join Tbl_Center as cn on co.Center_id=cn.Center_id", con);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion

    #region Add Technology
    public void AddTechnologies(Technology tech)
    {
        cmd = new SqlCommand("insert into Tbl_technology values(@tname)", con);
        cmd.Parameters.AddWithValue("@tname", tech.techName);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch (Exception ex)
        {
            con.Close();
            throw;
        }
    }
    #endregion

    #region Get Technology
    public DataTable GetTechnologies()
    {
        cmd = new SqlCommand("select * from Tbl_technology", con);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion

    #region Add Rooms
    public void AddRooms(Room room)
    {
        // room.center must be set. Its center_id goes in last, and GetAllRooms joins on the room's
        // Center column.
        cmd = new SqlCommand("insert into RoomTbl values(@rname,@rtech,@rstr,@center)", con);
        cmd.Parameters.AddWithValue("@rname", room.roomName);
        cmd.Parameters.AddWithValue("@rtech", room.supportTech);
        cmd.Parameters.AddWithValue("@rstr", room.Strength);
        cmd.Parameters.AddWithValue("@center", room.center.center_id);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch (Exception ex)
        {
            con.Close();
            throw;
        }
    }
    #endregion

    #region Get All rooms
    public DataTable GetAllRooms()
    {
        // Lists the rooms of all centers, each with its Center_name. The inner join leaves out
        // rooms whose Center has no matching center row.
        cmd = new SqlCommand("select cen.Center_name,room.* from Tbl_Center as cen inner join RoomTbl as room on cen.Center_id=room.Center", con);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion

    #region Add Faculty
    public void AddFaculty(Faculty fac)
    {
        // Technologies is stored as a single string in the same row, and fac.center must be set.
        cmd = new SqlCommand("insert into FacultyTbl values(@fname,@funame,@fpass,@ftech,@fcenter)", con);
        cmd.Parameters.AddWithValue("@fname", fac.FacName);
        cmd.Parameters.AddWithValue("@funame", fac.Uname);
        cmd.Parameters.AddWithValue("@fpass", fac.Pass);
        cmd.Parameters.AddWithValue("@ftech", fac.Technologies);
        cmd.Parameters.AddWithValue("@fcenter",fac.center.center_id);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch (Exception ex)
        {
            con.Close();
            throw;
        }
    }
    #endregion

    #region Get faculty
    public DataTable GetAllFaculty(int centerId)
    {
        // Returns only the faculty rows of the given center.
        cmd = new SqlCommand("select * from FacultyTbl where FacCenter=@center", con);
        cmd.Parameters.AddWithValue("@center", centerId);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion

    #region Add Batch
    public void AddBatch(Batch batch)
    {
        // There are ten positional values, and the tenth is the literal 'False'. The batch lists
        // below select rows whose isScheduled is 'False', and AddBatchSchedule later sets it to
        // 'true'. center, technology and counsellor must all be set. @ut records the local time of
        // the web process at insert.
        cmd = new SqlCommand("insert into BatchTbl values(@bname,@bday,@fid,@sdate,@cid,@bs,@tech,@ub,@ut,'False')", con);
        cmd.Parameters.AddWithValue("@bname", batch.BatchName);
        cmd.Parameters.AddWithValue("@bday", batch.BatchDays);
        cmd.Parameters.AddWithValue("@fid", batch.facId);
        cmd.Parameters.AddWithValue("@sdate", batch.StartDate);
        cmd.Parameters.AddWithValue("@cid", batch.center.center_id);
        cmd.Parameters.AddWithValue("@bs", batch.BatchStatus);
        cmd.Parameters.AddWithValue("@tech", batch.technology.techId);
        cmd.Parameters.AddWithValue("@ub", batch.counsellor.co_id);
        cmd.Parameters.AddWithValue("@ut", DateTime.Now);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch (Exception ex)
        {
            con.Close();
            throw;
        }
    }
    #endregion
    #region Get Batches
    public DataTable GetBatches(int cid)
    {
        // This is the narrowest batch list: unscheduled batches with status 'On Hold' in one
        // center, newest BatchId first. The inner join leaves out batches whose facId has no
        // faculty row.
        cmd = new SqlCommand("select b.*,f.FacName from BatchTbl b inner join FacultyTbl f on b.facId=f.FacId where b.isScheduled ='False' and b.batchStatus='On Hold' and b.Center=@cterid order by b.BatchId desc", con);
        cmd.Parameters.AddWithValue("@cterid", cid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion
    #region Get All Batches information who had not set their schedule
    public DataTable GetBatchesInfo(int cid)
    {
        // Works like GetBatches without the status filter, so it lists batches of any status that
        // still have no schedule.
        cmd = new SqlCommand("select b.*,f.FacName from BatchTbl b inner join FacultyTbl f on b.facId=f.FacId where b.isScheduled ='False'  and b.Center=@cterid order by b.BatchId desc", con);
        cmd.Parameters.AddWithValue("@cterid", cid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion
    #region Get all batches information
    public DataTable GetAllBatches(int cid)
    {
        // Lists every batch of the center whatever its schedule or status, still limited by the
        // faculty join.
        cmd = new SqlCommand("select b.*,f.FacName from BatchTbl b inner join FacultyTbl f on b.facId=f.FacId where  b.Center=@cterid order by b.BatchId desc", con);
        cmd.Parameters.AddWithValue("@cterid", cid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion
    #region Login
    public int login(Login user)
    {
        da = new SqlDataAdapter("select * from Tbl_Counsellor where co_uname=@un and co_pass=@pass", con);
        da.SelectCommand.Parameters.AddWithValue("@un", user.uname);
        da.SelectCommand.Parameters.AddWithValue("@pass", user.password);
        dt = new DataTable();
        da.Fill(dt);
        // Unlike centerLogin, any number of matches above zero succeeds, and the co_id of the
        // first row is returned. No match returns 0.
        if (dt.Rows.Count > 0)
        {
            return Convert.ToInt32(dt.Rows[0]["co_id"].ToString());

        }
        return 0;
    }
    #endregion

    #region Batch Information
    public DataTable batchInfo(int batchId)
    {
        // Returns the BatchTbl rows for the id, or an empty table if there are none.
        da = new SqlDataAdapter("select * from BatchTbl where BatchId=@id", con);
        da.SelectCommand.Parameters.AddWithValue("@id", batchId);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    #endregion

    #region Batch Schedule
    public void AddBatchSchedule(List<BatchSchedule> list)
    {
        // An empty list throws here, before anything is deleted. Old slots are removed using the
        // first item's batchId. Each item is then inserted as its own statement, and no
        // transaction wraps these steps. An exception midway therefore leaves the deletion and the
        // earlier inserts in place, with the flag still unset.
        int bid = list[0].batchId;
        deleteScheduleOfBatch(bid);
        foreach (BatchSchedule b in list)
        {
            // When the loop ends, bid holds the last item's batchId, and the update below uses it.
            bid = b.batchId;
            cmd = new SqlCommand("insert into ScheduleTbl(BatchId, BatchDay, startTime,endTime, RoomId) values(@bid, @bDay, @sTime, @eTime, @rId)", con);
            cmd.Parameters.AddWithValue("@bid", b.batchId);
            cmd.Parameters.AddWithValue("@bDay", b.day);
            cmd.Parameters.AddWithValue("@sTime", b.startTime);
            cmd.Parameters.AddWithValue("@eTime", b.endTime);
            cmd.Parameters.AddWithValue("@rId", b.roomId);
            try
            {
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
            }
            catch (Exception ex)
            {
                con.Close();
                throw;
            }
        }
        // Reached only after every insert has succeeded, so the flag changes only once the full
        // list has been saved.
        cmd = new SqlCommand("update BatchTbl set isScheduled='true'  where BatchId=@bid", con);
        cmd.Parameters.AddWithValue("@bid", bid);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch(Exception e)
        {
            con.Close();
            throw;
        }
    }
    public bool checkBatchSchedule(BatchSchedule batch, int centerid)
    {
        // The stored procedure returns the existing slots for this day, center and room. If it
        // returns no rows, the method returns true.
        da = new SqlDataAdapter("checkBatchSchedule",con);
        da.SelectCommand.CommandType = CommandType.StoredProcedure;
        da.SelectCommand.Parameters.AddWithValue("@day", batch.day);
        da.SelectCommand.Parameters.AddWithValue("@centerid", centerid);
        da.SelectCommand.Parameters.AddWithValue("@rid", batch.roomId);
        dt = new DataTable();
        da.Fill(dt);
        int total = dt.Rows.Count;
        if (total > 0)
        {
            DateTime[] starts=new DateTime[total]; 
            DateTime[] ends=new DateTime[total];
            int index = 0;
            foreach(DataRow dr in dt.Rows)
            {
                // Times come back as text and are parsed with Convert.ToDateTime. A time-only
                // string such as "10:00" parses to that time on today's date, so all the values
                // compare on one date.
                starts[index] = Convert.ToDateTime(dr["startTime"].ToString());
                ends[index] = Convert.ToDateTime(dr["endTime"].ToString());
                index++;
            }
            DateTime newStart=Convert.ToDateTime(batch.startTime);
            DateTime newEnd=Convert.ToDateTime(batch.endTime);
            // starts and ends are sorted separately, so starts[i] and ends[i] are the i-th
            // earliest start and the i-th earliest end, not always from the same slot.
            Array.Sort(starts);
            Array.Sort(ends);
            bool isFree = true;
            // The loop stops as free at the first start at or after the new end, and skips entries
            // whose end is at or before the new start. Any other entry is a clash. Example with an
            // existing 10:00–11:00 slot: a new 09:00–10:00 slot meets newEnd <= 10:00 and is free.
            // A new 10:30–11:30 slot fails both tests, and since 10:30 > 10:00 and 11:30 >= 11:00,
            // it is not free.
            for (index = 0; index < total; index++)
            {
                if (newEnd <= starts[index])
                {
                    isFree = true;
                    break;
                }
                else if (newStart >= ends[index])
                {
                    continue;
                }
                else
                {
                    // These three branches together cover every case that reaches here, so any
                    // overlap returns false. Slots that only touch, where one's end equals the
                    // other's start, count as free.
                    if (newStart <= starts[index])
                    {
                        isFree = false;
                        break;
                    }
                    else if (newStart >= starts[index] && newEnd <= ends[index])
                    {
                        isFree = false;
                        break;
                    }
                    else if (newStart >= starts[index] && newEnd >= ends[index])
                    {
                        isFree = false;
                        break;
                    }
                }
            }
            // isFree is also true when the loop ends without a break, for example when every
            // existing slot ends at or before the new start.
            return isFree;
        }
        return true;
    }
    #endregion

    #region Today's Schedule
    public DataTable GetTodaysSchedule(int cid, int d)
    {
        // d uses System.DayOfWeek numbering, 0 for Sunday to 6 for Saturday, and becomes the
        // three-letter text matched against BatchDay. Any other value leaves day null.
        string day = null;
        switch (d)
        {
            case 0:
                day = "Sun";
                break;
            case 1:
                day = "Mon";
                break;
            case 2:
                day = "Tue";
                break;
            case 3:
                day = "Wed";
                break;
            case 4:
                day = "Thu";
                break;
            case 5:
                day = "Fri";
                break;
            case 6:
                day = "Sat";
                break;
        }
        // Lists only the slots of batches in the given center whose status is 'Continue'.
        string str = "select s.startTime, s.endTime, b.bacthName, r.roomName from ScheduleTbl s inner join BatchTbl b on s.BatchId = b.BatchId inner join RoomTbl r on s.RoomId=r.roomId where s.BatchDay=@day and b.Center=@cid and b.batchStatus='Continue'";
        da = new SqlDataAdapter(str, con);
        da.SelectCommand.Parameters.AddWithValue("@day", day);
        da.SelectCommand.Parameters.AddWithValue("@cid", cid);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    public void changeBatchToContinue(int bid, string status)
    {
        // Changes only the status text. Unlike changeBatchStatus, it leaves isScheduled and the
        // ScheduleTbl rows untouched.
        cmd = new SqlCommand("update BatchTbl set batchStatus=@st where BatchId=@id", con);
        cmd.Parameters.AddWithValue("@st", status);
        cmd.Parameters.AddWithValue("@id", bid);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch (Exception e)
        {
            con.Close();
            throw;
        }
    }
    #endregion

    #region Change Batch Status 
    public void changeBatchStatus(int batchid, string status, bool isSchedule)
    {
        cmd = new SqlCommand("update BatchTbl set batchStatus=@st, isScheduled=@isSd where BatchId=@id", con);
        cmd.Parameters.AddWithValue("@st", status);
        cmd.Parameters.AddWithValue("@isSd", isSchedule);
        cmd.Parameters.AddWithValue("@id", batchid);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
            // Schedule rows are deleted only after the update has finished, and only for a status
            // other than 'Continue' with isSchedule false. For example, ("On Hold", false) clears
            // the slots, while ("On Hold", true) keeps them. The connection is already closed
            // here, which deleteScheduleOfBatch needs because it opens the connection again.
            if (status != "Continue" && isSchedule == false)
            {
                deleteScheduleOfBatch(batchid);
            }
        }
        catch (Exception e)
        {
            con.Close();
            throw;
        }
    }
    #endregion

    #region Delete Schedule of a batch
    public void deleteScheduleOfBatch(int batchId)
    {
        // Removes every slot of the batch, and deleting no rows raises no error. It is called from
        // AddBatchSchedule, changeBatchStatus and BatchSchedule.Delete.
        cmd = new SqlCommand("delete from ScheduleTbl where BatchId=@id", con);
        cmd.Parameters.AddWithValue("@id", batchId);
        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }
        catch (Exception e)
        {
            con.Close();
            throw;
        }
    }
    #endregion
}
