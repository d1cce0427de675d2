using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using GARVOZA.DBUtility;
using Xunit;

// The tests share the database, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARVOZA.WCS.Tests
{
    /// <summary>DbHelperSQL against the running MariaDB: the T-SQL forms of the program give SQL Server's results.</summary>
    public class DbHelperSQLTests : IDisposable
    {
        public DbHelperSQLTests()
        {
            Clean();
        }

        public void Dispose()
        {
            Clean();
        }

        private static void Clean()
        {
            DbHelperSQL.ExecuteSql("delete from T_Monitor_Task where F_ManageTaskIndex=99001");
            DbHelperSQL.ExecuteSql("delete from T_Manage_Task where FID=99001");
            DbHelperSQL.ExecuteSql("delete from T_Base_PLC_Ask where F_DeviceIndex=99001");
        }

        private static void InsertMonitorTasks(params int[] monitorIndexes)
        {
            foreach (int index in monitorIndexes)
            {
                DbHelperSQL.ExecuteSql("insert into T_Monitor_Task(F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_DeviceIndex) values(" + index + ",99001,1,65534)");
            }
        }

        [Fact]
        public void SelectTopReturnsTheFirstRowsInOrder()
        {
            InsertMonitorTasks(31001, 31003, 31002);

            DataTable table = DbHelperSQL.Query("select top 1 F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex=99001 order by F_MonitorIndex desc").Tables[0];
            DataTable two = DbHelperSQL.Query("select top 2 * from T_Monitor_Task where F_ManageTaskIndex=99001").Tables[0];

            Assert.Single(table.Rows);
            Assert.Equal(31003, Convert.ToInt32(table.Rows[0]["F_MonitorIndex"]));
            Assert.Equal(2, two.Rows.Count);
        }

        [Fact]
        public void PlusAppendsToAString()
        {
            DbHelperSQL.ExecuteSql("insert into T_Base_PLC_Ask(F_DeviceIndex,F_BindingDevice,F_Askkind,F_BarCode) values(99001,99001,2,'A|')");

            DbHelperSQL.ExecuteSql("update T_Base_PLC_Ask set F_BarCode=F_BarCode +'B1|' where (F_BindingDevice=99001)");

            Assert.Equal("A|B1|", DbHelperSQL.GetSingle("select F_BarCode from T_Base_PLC_Ask where F_DeviceIndex=99001"));
        }

        [Fact]
        public void DeleteWithoutFromEmptiesTheTable()
        {
            InsertMonitorTasks(31001, 31002);

            DbHelperSQL.ExecuteSql("delete t_monitor_task");

            Assert.Equal(0L, Convert.ToInt64(DbHelperSQL.GetSingle("select count(*) from T_Monitor_Task")));
        }

        [Fact]
        public void DboPrefixIsFoundAndLiteralsStay()
        {
            InsertMonitorTasks(31002, 31001);

            object min = DbHelperSQL.GetSingle("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE F_ManageTaskIndex=99001");
            DbHelperSQL.ExecuteSql("update dbo.T_Monitor_Task set F_TxtParam='dbo.x 5and 1+''y''' where F_ManageTaskIndex=99001");

            Assert.Equal(31001, Convert.ToInt32(min));
            Assert.Equal("dbo.x 5and 1+'y'", DbHelperSQL.GetSingle("select F_TxtParam from T_Monitor_Task where F_MonitorIndex=31001"));
        }

        [Fact]
        public void NumberRunIntoKeywordRuns()
        {
            InsertMonitorTasks(31001, 31002, 31003);

            DataTable table = DbHelperSQL.Query("select F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex =99001and F_MonitorIndex>31001order by F_MonitorIndex asc").Tables[0];

            Assert.Equal(new[] { 31002, 31003 }, new[] { Convert.ToInt32(table.Rows[0][0]), Convert.ToInt32(table.Rows[1][0]) });
            Assert.True(DbHelperSQL.Exists("select count(*) from T_Base_Device where F_DeviceIndex=65534and F_DeviceIndex<>0"));
        }

        [Fact]
        public void ExecuteSqlTakesSqlParameters()
        {
            int rows = DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,FPALLETBARCODE,FSTARTDEVICE,FBEGTIME) values(@FID,2,@FPALLETBARCODE,@FSTARTDEVICE,@FBEGTIME)",
                new SqlParameter("@FID", 99001),
                new SqlParameter("@FPALLETBARCODE", "B'01"),
                new SqlParameter("@FSTARTDEVICE", "12001"),
                new SqlParameter("@FBEGTIME", "2024-01-05 14:03:02"));

            DataRow row = DbHelperSQL.Query("select * from T_Manage_Task where FID=99001").Tables[0].Rows[0];
            Assert.Equal(1, rows);
            Assert.Equal("B'01", row["FPALLETBARCODE"]);
            Assert.Equal(12001, row["FSTARTDEVICE"]);
            Assert.Equal(new DateTime(2024, 1, 5, 14, 3, 2), row["FBEGTIME"]);
        }

        [Fact]
        public void GetSingleReturnsNullForNoRow()
        {
            Assert.Null(DbHelperSQL.GetSingle("select F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex=99001"));
            Assert.False(DbHelperSQL.Exists("select F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex=99001"));
        }

        [Fact]
        public void SyntaxErrorThrows()
        {
            Assert.ThrowsAny<DbException>(() => DbHelperSQL.Query("select from where T_Monitor_Task"));
        }
    }
}
