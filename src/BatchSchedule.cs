/*
 * BatchSchedule describes one weekly slot of a batch (day, start and end time, room), and each
 * method forwards its work to a new DBServices created for that call. Saving a list replaces the
 * batch's earlier slots and marks the batch as scheduled. The check compares one slot against the
 * existing slots in the same room, day and center.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;

/// <summary>
/// Summary description for BatchSchedule
/// </summary>
public class BatchSchedule
{
    public int batchId { get; set; }
    public string batchName { get; set; }
    public string day { get; set; }
    public string startTime { get; set; }
    public string endTime { get; set; }
    public int roomId { get; set; }
    public string roomName { get; set; }
	public BatchSchedule()
	{}

    #region Batch Schedule
    /// <summary>
    /// Saves the whole list in one call, and the rows already stored for the batch are deleted
    /// first.
    /// </summary>
    public void Add(List<BatchSchedule> batchList)
    {
        DBServices db = new DBServices();
        db.AddBatchSchedule(batchList);
    }
    public bool checkBatchSchedule(BatchSchedule batch, int center)
    {
        DBServices db = new DBServices();
        return db.checkBatchSchedule(batch, center);
    }
    /// <summary>
    /// day runs from 0 for Sunday to 6 for Saturday and is turned into day text inside
    /// DBServices.GetTodaysSchedule.
    /// </summary>
    public DataTable getTodaySchedule(int centerId, int day)
    {
        DBServices db = new DBServices();
        return db.GetTodaysSchedule(centerId, day);
    }
    public void Delete(int batchId)
    {
        DBServices db = new DBServices();
        db.deleteScheduleOfBatch(batchId);
    }
    #endregion
}
