/*
 * Runs the library's classes against a live database under xUnit and checks what they store and
 * list. Each test builds its own Scene, a center with its own counsellor, technology, room and
 * faculty member, and tags new names with a short GUID part, so tests can share one database and
 * rerun without clashing. Results are read back through the library's listings and picked out by
 * those unique names. Rows the database refuses are expected to surface as PostgresException.
 * Scheduling tests follow the order AddBatch, then Schedule, then the clash check or the day
 * listing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Npgsql;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Values come out in the table's own row order, so comparing the result with an array also
    /// checks the listing's order.
    /// </summary>
    static List<string> Column(DataTable table, string column)
    {
        return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToList();
    }

    [Fact]
    public void CentersAreStoredAndListedByName()
    {
        string tag = Scene.Unique("");
        new Center { center_name = "zzB" + tag, center_city = "Pune", contact_info = "1" }.Add();
        new Center { center_name = "zzA" + tag, center_city = "Goa", contact_info = "2" }.Add();
        DataTable centers = new Center().AllCenters();
        List<string> names = Column(centers, "Center_name");
        // Both names must be present and zzA must come before zzB, which checks that the listing
        // is sorted by name.
        Assert.True(names.IndexOf("zzA" + tag) >= 0 && names.IndexOf("zzA" + tag) < names.IndexOf("zzB" + tag));
        Assert.Equal("Goa", Scene.Row(centers, "Center_name", "zzA" + tag)["Center_city"]);
        // A 101-character name is expected to be refused by the database.
        Assert.Throws<PostgresException>(() => new Center { center_name = new string('z', 101), center_city = "Pune", contact_info = "3" }.Add());
    }

    [Fact]
    public void CenterLoginGivesTheMatchingCentersIdElseZero()
    {
        Scene s = new Scene();
        s.SetCenterPassword("open");
        // login returns the center's id for a matching name and password, and 0 otherwise.
        Assert.Equal(s.Center.center_id, new Center { center_name = s.Center.center_name, password = "open" }.login());
        Assert.Equal(0, new Center { center_name = s.Center.center_name, password = "wrong" }.login());
    }

    [Fact]
    public void CounsellorsAreListedWithTheirCenter()
    {
        Scene s = new Scene();
        DataRow row = Scene.Row(s.Counsellor.AllCounsellors(), "co_uname", s.Counsellor.co_uname);
        Assert.Equal("Asha", row["co_name"]);
        Assert.Equal(s.Center.center_name, row["Center_name"]);
        // A blank Center leaves center_id at 0, and the database is expected to refuse a
        // counsellor tied to that id.
        Assert.Throws<PostgresException>(() => new Counsellor { co_name = "Lost", co_uname = "lost", co_pass = "pw", center = new Center() }.Add());
    }

    [Fact]
    public void CounsellorLoginGivesTheCounsellorsIdElseZero()
    {
        Scene s = new Scene();
        Assert.Equal(s.Counsellor.co_id, new Counsellor { co_uname = s.Counsellor.co_uname, co_pass = "secret" }.Login());
        Assert.Equal(0, new Counsellor { co_uname = s.Counsellor.co_uname, co_pass = "wrong" }.Login());
    }

    [Fact]
    public void TechnologiesAreStoredAndListed()
    {
        Technology tech = new Technology { techName = Scene.Unique("Java") };
        tech.Add();
        Assert.Contains(tech.techName, Column(tech.AllTechnologies(), "techName"));
    }

    [Fact]
    public void RoomsAreListedWithTheirCentersName()
    {
        Scene s = new Scene();
        DataRow row = Scene.Row(s.Room.AllRooms(), "roomName", s.Room.roomName);
        Assert.Equal(s.Center.center_name, row["Center_name"]);
        Assert.Equal(30, Convert.ToInt32(row["Strength"]));
    }

    [Fact]
    public void FacultyIsListedForItsOwnCenterOnly()
    {
        Scene s = new Scene(), other = new Scene();
        // The second scene adds another center with its own faculty member, and the one-element
        // list shows that AllFaculty leaves that member out.
        Assert.Equal(new[] { s.Faculty.FacName }, Column(s.Faculty.AllFaculty(s.Center.center_id), "FacName"));
    }

    [Fact]
    public void BatchesAreStoredAndListedWithTheirFaculty()
    {
        Scene s = new Scene();
        Batch batch = s.AddBatch("On Hold");
        int center = s.Center.center_id;
        // All three listings give the faculty name for the batch's facId, so each row carries
        // FacName.
        Assert.Equal(s.Faculty.FacName, Scene.Row(batch.AllBatches(center), "bacthName", batch.BatchName)["FacName"]);
        Assert.Equal(s.Faculty.FacName, Scene.Row(batch.GetBatchesRemainigSchedule(center), "bacthName", batch.BatchName)["FacName"]);
        Assert.Equal(s.Faculty.FacName, Scene.Row(new DBServices().GetBatches(center), "bacthName", batch.BatchName)["FacName"]);
        DataRow info = batch.GetBatchInfo(batch.BatchId).Rows[0];
        Assert.Equal(batch.BatchName, info["bacthName"]);
        // This is the start date that Scene.AddBatch always sets, and a fresh batch starts
        // unscheduled.
        Assert.Equal(new DateTime(2027, 1, 4), info["StartDate"]);
        Assert.Equal(false, info["isScheduled"]);
        // With facId 0 the batch points at no faculty row, and the insert is expected to fail.
        batch.facId = 0;
        Assert.Throws<PostgresException>(() => batch.Add());
    }

    [Fact]
    public void GetBatchesListsOnlyOnHoldBatchesNotYetScheduled()
    {
        Scene s = new Scene();
        Batch onHold = s.AddBatch("On Hold"), going = s.AddBatch("Continue"), scheduled = s.AddBatch("On Hold");
        s.Schedule(s.Slot(scheduled, "Mon", "10:00", "11:00"));
        // GetBatches keeps only the On Hold batch that has no slots, while
        // GetBatchesRemainigSchedule keeps every unscheduled batch whatever its status, so only
        // the scheduled batch drops out of both.
        Assert.Equal(new[] { onHold.BatchName }, Column(new DBServices().GetBatches(s.Center.center_id), "bacthName"));
        Assert.Equal(new[] { going.BatchName, onHold.BatchName }, Column(onHold.GetBatchesRemainigSchedule(s.Center.center_id), "bacthName"));
    }

    [Fact]
    public void SchedulingReplacesTheSlotsAndMarksTheBatchScheduled()
    {
        Scene s = new Scene();
        Batch batch = s.AddBatch("Continue");
        s.Schedule(s.Slot(batch, "Mon", "10:00", "11:00"), s.Slot(batch, "Wed", "10:00", "11:00"));
        Assert.Equal(true, batch.GetBatchInfo(batch.BatchId).Rows[0]["isScheduled"]);
        Assert.Empty(batch.GetBatchesRemainigSchedule(s.Center.center_id).Rows);
        // Day 3 is Wednesday, which holds exactly one of the two slots.
        Assert.Single(new BatchSchedule().getTodaySchedule(s.Center.center_id, 3).Rows);
        // A second Add for the same batch replaces its earlier slots, so Monday is then empty and
        // Tuesday holds only 14:00.
        s.Schedule(s.Slot(batch, "Tue", "14:00", "15:00"));
        Assert.Empty(new BatchSchedule().getTodaySchedule(s.Center.center_id, 1).Rows);
        Assert.Equal(new[] { "14:00" }, Column(new BatchSchedule().getTodaySchedule(s.Center.center_id, 2), "startTime"));
        new BatchSchedule().Delete(batch.BatchId);
        Assert.Empty(new BatchSchedule().getTodaySchedule(s.Center.center_id, 2).Rows);
    }

    [Fact]
    public void ClashCheckFindsARoomFreeOnlyWhenNoBookedSlotOverlaps()
    {
        Scene s = new Scene();
        s.Schedule(s.Slot(s.AddBatch("Continue"), "Mon", "10:00", "11:00"));
        // With 10:00 to 11:00 booked on Monday, a slot on another day or one that only touches
        // either end is free. A slot that starts inside, lies inside, ends inside or encloses the
        // booking clashes.
        Assert.True(s.Free("Tue", "10:00", "11:00"));
        Assert.True(s.Free("Mon", "08:00", "10:00"));
        Assert.True(s.Free("Mon", "11:00", "12:00"));
        Assert.False(s.Free("Mon", "09:30", "10:30"));
        Assert.False(s.Free("Mon", "10:15", "10:45"));
        Assert.False(s.Free("Mon", "10:30", "11:30"));
        Assert.False(s.Free("Mon", "09:00", "12:00"));
    }

    [Fact]
    public void TodaysScheduleShowsTheContinuingBatchesOfThatWeekday()
    {
        Scene s = new Scene();
        Batch going = s.AddBatch("Continue"), onHold = s.AddBatch("On Hold");
        s.Schedule(s.Slot(going, "Sun", "09:00", "10:00"), s.Slot(going, "Sat", "12:00", "13:00"));
        s.Schedule(s.Slot(onHold, "Sun", "10:00", "11:00"));
        // The On Hold batch's Sunday slot is left out, so exactly one row remains. Its columns are
        // start, end, batch name and room name, in that order.
        DataRow row = new BatchSchedule().getTodaySchedule(s.Center.center_id, 0).Rows.Cast<DataRow>().Single();
        Assert.Equal(new object[] { "09:00", "10:00", going.BatchName, s.Room.roomName }, row.ItemArray);
        Assert.Equal(new[] { "12:00" }, Column(new BatchSchedule().getTodaySchedule(s.Center.center_id, 6), "startTime"));
    }

    [Fact]
    public void ChangeStatusDropsTheSlotsOnlyWhenNotContinueAndNotScheduled()
    {
        Scene s = new Scene();
        Batch batch = s.AddBatch("On Hold");
        s.Schedule(s.Slot(batch, "Mon", "10:00", "11:00"));
        batch.BatchStatus = "Continue";
        batch.ChangeToContinue();
        Assert.Equal("Continue", batch.GetBatchInfo(batch.BatchId).Rows[0]["batchStatus"]);
        batch.isSchedule = false;
        // A Continue batch keeps its slots even when isSchedule is false.
        batch.ChangeStatus();
        Assert.False(s.Free("Mon", "10:00", "11:00"));
        batch.BatchStatus = "On Hold";
        batch.isSchedule = true;
        // An On Hold batch marked as scheduled keeps its slots too. Only On Hold with isSchedule
        // false drops the slots and clears isScheduled.
        batch.ChangeStatus();
        Assert.False(s.Free("Mon", "10:00", "11:00"));
        batch.isSchedule = false;
        batch.ChangeStatus();
        Assert.True(s.Free("Mon", "10:00", "11:00"));
        Assert.Equal(false, batch.GetBatchInfo(batch.BatchId).Rows[0]["isScheduled"]);
    }
}
