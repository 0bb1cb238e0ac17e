/*
 * Batch holds one batch's details and hands itself, or its id and status, to its own DBServices
 * instance, which runs the SQL. Add and the two status methods read the properties, so those must
 * be filled first. The query methods take a center or batch id and return DataTables straight from
 * DBServices.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
public class Batch
{
    public int BatchId { get; set; }
    public string BatchName { get; set; }
    public string BatchDays { get; set; }
    public int facId { get; set; }
    public DateTime StartDate { get; set; }
    public Center center { get; set; }
    public string BatchStatus { get; set; }
    public Technology technology { get; set; }
    public Counsellor counsellor { get; set; }
    public DateTime LastUpdatetime { get; set; }
    public bool isSchedule { get; set; }
    private DBServices db = new DBServices();
	public Batch()
	{
	}
    #region Methods

    public void Add() {
        db.AddBatch(this);
    }
    public DataTable GetBatchesRemainigSchedule(int center)
    {
        return db.GetBatchesInfo(center);
    }
    public DataTable AllBatches(int cid)
    {
        return db.GetAllBatches(cid);
    }
    public DataTable GetBatchInfo(int id)
    {
       return db.batchInfo(id);
    }
    /// <summary>
    /// Writes status and isScheduled together; DBServices also deletes the batch's schedule rows
    /// when the status isn't "Continue" and isSchedule is false.
    /// </summary>
    public void ChangeStatus()
    {
        db.changeBatchStatus(BatchId, BatchStatus, isSchedule);
    }
    /// <summary>
    /// Writes whatever BatchStatus holds, and leaves isScheduled and the schedule rows as they are.
    /// </summary>
    public void ChangeToContinue() {
        db.changeBatchToContinue(BatchId, BatchStatus);
    }
    #endregion
}
