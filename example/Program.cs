// Does a page's part: sets up a center, schedules a batch there and prints what the library gives back.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

class Program
{
    static void Main()
    {
        Center center = new Center { center_name = "Pune Center", center_city = "Pune", contact_info = "020-5550100" };
        center.Add();
        // Add gives no id back here, so the new center's id is read from the full listing, keeping
        // only rows whose Center_name matches.
        center.center_id = Id(center.AllCenters(), "Center_name", center.center_name, "Center_id");

        Counsellor counsellor = new Counsellor { co_name = "Asha Rao", co_uname = "asha", co_pass = "asha123", center = center };
        counsellor.Add();
        counsellor.co_id = Id(counsellor.AllCounsellors(), "co_uname", counsellor.co_uname, "co_id");

        Technology tech = new Technology { techName = "ASP.NET" };
        tech.Add();
        tech.techId = Id(tech.AllTechnologies(), "techName", tech.techName, "techId");

        Room room = new Room { roomName = "Lab 1", supportTech = "ASP.NET", Strength = 25, center = center };
        room.Add();
        room.roomId = Id(room.AllRooms(), "roomName", room.roomName, "roomId");

        Faculty faculty = new Faculty { FacName = "Ravi Kulkarni", Uname = "ravi", Pass = "ravi123", Technologies = "ASP.NET", center = center };
        faculty.Add();

        // The faculty object never gets its id set here, so facId is looked up by FacName in that
        // center's faculty listing. This needs the center id set above.
        Batch batch = new Batch { BatchName = "ASP.NET Morning", BatchDays = "Mon,Wed", StartDate = DateTime.Today, center = center,
            BatchStatus = "On Hold", technology = tech, counsellor = counsellor,
            facId = Id(faculty.AllFaculty(center.center_id), "FacName", faculty.FacName, "FacId") };
        batch.Add();
        // Batch listings name the batch column bacthName, so the lookup matches on that column.
        batch.BatchId = Id(batch.AllBatches(center.center_id), "bacthName", batch.BatchName, "BatchId");

        BatchSchedule schedule = new BatchSchedule();
        // Both slots go in one Add call, one for each day in BatchDays, with the same hours and
        // room.
        schedule.Add(new List<BatchSchedule> {
            new BatchSchedule { batchId = batch.BatchId, day = "Mon", startTime = "10:00", endTime = "12:00", roomId = room.roomId },
            new BatchSchedule { batchId = batch.BatchId, day = "Wed", startTime = "10:00", endTime = "12:00", roomId = room.roomId } });
        // This slot starts as the booked Monday slot ends, and the clash tests treat touching
        // edges as free, so True is expected. The next slot overlaps 11:00 to 12:00 and gives
        // False.
        Console.WriteLine("Lab 1, Mon 12:00-13:00 free: " + schedule.checkBatchSchedule(
            new BatchSchedule { day = "Mon", startTime = "12:00", endTime = "13:00", roomId = room.roomId }, center.center_id));
        Console.WriteLine("Lab 1, Mon 11:00-12:30 free: " + schedule.checkBatchSchedule(
            new BatchSchedule { day = "Mon", startTime = "11:00", endTime = "12:30", roomId = room.roomId }, center.center_id));

        // The status is set on the object first because ChangeToContinue stores the batch's own
        // BatchStatus.
        batch.BatchStatus = "Continue";
        batch.ChangeToContinue();

        // Full listings are narrowed to this center by comparing string forms. Rooms carry the
        // center id in a column named Center.
        Print("Center", Rows(center.AllCenters(), "Center_id", center.center_id));
        Print("Counsellors", Rows(counsellor.AllCounsellors(), "Center_id", center.center_id));
        Print("Technology", Rows(tech.AllTechnologies(), "techId", tech.techId));
        Print("Rooms", Rows(room.AllRooms(), "Center", center.center_id));
        Print("Faculty", faculty.AllFaculty(center.center_id).Rows.Cast<DataRow>());
        Print("Batches", batch.AllBatches(center.center_id).Rows.Cast<DataRow>());
        // Weekday 1 is Monday, since the tests use 0 for Sunday and 6 for Saturday. Only Continue
        // batches appear, so this prints the Monday slot just made.
        Print("Monday's schedule", schedule.getTodaySchedule(center.center_id, 1).Rows.Cast<DataRow>());
    }

    static IEnumerable<DataRow> Rows(DataTable table, string column, object value)
    {
        return table.Rows.Cast<DataRow>().Where(r => r[column].ToString() == value.ToString());
    }

    // The newest row of that name: the example may have run before on the same database.
    static int Id(DataTable table, string column, string name, string idColumn)
    {
        // Max throws InvalidOperationException when no row matches, so a name that was never
        // stored stops the example.
        return Rows(table, column, name).Max(r => Convert.ToInt32(r[idColumn]));
    }

    static void Print(string title, IEnumerable<DataRow> rows)
    {
        Console.WriteLine(title + ":");
        foreach (DataRow row in rows)
            Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
    }
}
