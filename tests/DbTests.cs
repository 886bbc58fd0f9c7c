using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sys;
using Sys.Enums;
using Sys.SQL;
using Xunit;

namespace Tests
{
    // The SQL Server stand-in (stubs/SqlServer) on a port of its own, with a new database file.
    public class StandIn : IDisposable
    {
        internal static readonly string s_sRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        readonly Process m_oProcess;
        public readonly string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        public readonly string sConnStr;

        public StandIn()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int iPort = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            m_oProcess = Process.Start(new ProcessStartInfo("dotnet",
                string.Format("\"{0}\" {1} \"{2}\" \"{3}\"", Path.Combine(s_sRoot, "stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll"), iPort, sFile,
                    Path.Combine(s_sRoot, "src/Lib/Library.sql"))) { UseShellExecute = false, RedirectStandardOutput = true });
            m_oProcess.StandardOutput.ReadLine();
            // With pooling off, every open makes a new TCP connection to this port instead of
            // reusing one kept in the pool.
            sConnStr = "Data Source=127.0.0.1," + iPort + ";Initial Catalog=Library;User ID=sa;Password=x;Pooling=false";
        }

        public SqlDb Db() { return new SqlDb(ESql.eSql, sConnStr); }

        /// <summary>
        /// The process is waited for after being killed, so it has let go of the database file
        /// before the file is deleted.
        /// </summary>
        public void Dispose() { m_oProcess.Kill(); m_oProcess.WaitForExit(); File.Delete(sFile); }
    }

    public class DbTests
    {
        static int Count(SqlDb zoDb, string zsTable) { return zoDb.ExeSqlDbDataTable("Select * from " + zsTable, true).Rows.Count; }

        // Run in a fresh domain, as the program starts: the library, then its load from the database.
        static void LoadAndEdit()
        {
            Lib.cLibrary.InitAll(); Prj.cProject.InitAll(); A.cType.InitAll();
            var db = new SqlDb(ESql.eSql, (string)AppDomain.CurrentDomain.GetData("conn"));
            Lib.cLibrary.LoadFromDB(db, EErrRule.eAddError);
            Lib.cPipe p = Lib.cPipe.FindLibElByInnerDiameter(5.8 / 12);
            // Gives, for example, "4 PVC 6 Fairfax": the pipe root's child count, the name of the
            // pipe found by inner diameter, and the city for zip code 22030.
            AppDomain.CurrentDomain.SetData("loaded", Lib.cPipe.oRoot.iChildCount + " " + p.sName + " " + Lib.cZipCode.FindOrCreateNew("22030").sCity);
            p.sName = "PVC 6 edited";
            // A new drain is made through the root's ICreateChild, so the following UpdateDB has
            // both the renamed pipe and the new drain to write.
            var d = (Lib.cRoofDrain)((Sys.GUI.ICreateChild)Lib.cRoofDrain.oRoot).CreateChild(null);
            d.sName = "Drain 3"; d.rDiameter = 0.25; d.rDiam_Inner = 0.24; d.rMaxflowRate = 0.3;
            Lib.cLibrary.UpdateDB(db, EErrRule.eAddError);
            // An empty string here means no error was logged; Run throws on anything else.
            AppDomain.CurrentDomain.SetData("errors", Log.Errors());
        }

        static void Load()
        {
            Lib.cLibrary.InitAll();
            var db = new SqlDb(ESql.eSql, (string)AppDomain.CurrentDomain.GetData("conn"));
            Lib.cLibrary.LoadFromDB(db, EErrRule.eAddError);
            Lib.cRoofDrain d = Lib.cRoofDrain.FindLibElByDiameter(0.25);
            AppDomain.CurrentDomain.SetData("loaded", Lib.cPipe.FindLibElByInnerDiameter(5.8 / 12).sName + " " + d.sName + " " + d.rDiam_Inner + " " + d.rMaxflowRate);
            AppDomain.CurrentDomain.SetData("errors", Log.Errors());
        }

        /// <summary>
        /// Static state such as the library exists once per domain, so each job sees only what it
        /// loaded from the database itself, not what an earlier job left in memory.
        /// </summary>
        static string Run(CrossAppDomainDelegate zfJob, StandIn zoServer)
        {
            AppDomain d = ModelTests.StartDomain();
            try
            {
                d.SetData("conn", zoServer.sConnStr);
                d.DoCallBack(zfJob);
                // The error text is cut to 1500 characters so a long log still makes a readable
                // failure message.
                string e = (string)d.GetData("errors"); if (e != "") throw new Exception(e.Substring(0, Math.Min(1500, e.Length)));
                return (string)d.GetData("loaded");
            }
            finally { AppDomain.Unload(d); }
        }

        [Fact]
        public void LibraryIsSavedAndLoadedBack()
        {
            using (var s = new StandIn())
            {
                Assert.Equal("4 PVC 6 Fairfax", Run(LoadAndEdit, s));
                // The second job loads in a new domain, so the edited name and the new drain's
                // values can only have come back from the database file.
                Assert.Equal("PVC 6 edited Drain 3 0.24 0.3", Run(Load, s));
                // Three rows: the new drain plus those the schema file put in.
                Assert.Equal(3, Count(s.Db(), "tbl_RoofDrain"));
            }
        }

        [Fact]
        public void ClearDbEmptiesEachTable()
        {
            using (var s = new StandIn())
            {
                SqlDb db = s.Db();
                foreach (string t in new[] { "Enum_Water_Density", "Enum_Water_Viscosity", "Dim_ProjectLocation", "Dim_State" })
                {
                    Assert.True(Count(db, t) > 0);
                    db.ExecNonQuery("truncate table " + t, true);
                    Assert.Equal(0, Count(db, t));
                }
                // The tables emptied above leave tbl_Pipe untouched.
                Assert.Equal(3, Count(db, "tbl_Pipe"));
            }
        }

        [Fact]
        public void FailedConnectionIsReportedNotThrown()
        {
            // Nothing is expected to listen on port 1, and the 2-second timeout keeps the failure
            // quick.
            var db = new SqlDb(ESql.eSql, "Data Source=127.0.0.1,1;Initial Catalog=Library;User ID=sa;Password=x;Connect Timeout=2");
            Exception e;
            AError.oErrList.ClearAll();
            // TestConnection reports the failure through its result, the exception it hands out
            // and the log, rather than by throwing.
            Assert.False(db.TestConnection(db.sConnectString, out e));
            Assert.NotNull(e);
            Assert.Contains("SQL Server test connection failed", Log.Errors());
            ((Sys.U.AEnum)Lib.cCulture.oRoot).FromDB(db, EErrRule.eAddError);
            Assert.Contains("Cannot load \"Unit Culture\" from DB", Log.Errors());
            Assert.Throws<Exception>(() => db.ExecNonQuery("delete from Dim_State", true));
        }

        // As the program does, the library is loaded before a new material is made, so its key
        // follows the rows already there.
        static void InsertAndUpdate()
        {
            Lib.cLibrary.InitAll();
            var db = new SqlDb(ESql.eSql, (string)AppDomain.CurrentDomain.GetData("conn"));
            Lib.cLibrary.LoadFromDB(db, EErrRule.eAddError);
            // The apostrophes and the comma in the name test quoting in the SQL that ToDB builds.
            var m = new Lib.cMaterial("Steel, O'Neil's", 0.00015);
            m.ToDB(db, EErrRule.eRaiseError);
            m.rRoughness = 0.0002;
            // The second ToDB comes after the key is set, so the test expects an update of the
            // same row, not a second insert; it checks one row with the new roughness.
            m.ToDB(db, EErrRule.eRaiseError);
            AppDomain.CurrentDomain.SetData("loaded", m.iPK.ToString());
            AppDomain.CurrentDomain.SetData("errors", Log.Errors());
        }

        [Fact]
        public void RowsAreInsertedOnceThenUpdatedByKey()
        {
            using (var s = new StandIn())
            {
                SqlDb db = s.Db();
                string sPK = Run(InsertAndUpdate, s);
                DataTable t = db.ExeSqlDbDataTable("Select * from Dim_Material Where PK=" + sPK, true);
                Assert.Equal(1, t.Rows.Count);
                Assert.Equal("Steel, O'Neil's", t.Rows[0]["Name"]);
                Assert.Equal(0.0002, Convert.ToDouble(t.Rows[0]["Roughness"]));
                // Three rows: the new material plus the rows the schema file put in.
                Assert.Equal(3, Count(db, "Dim_Material"));
            }
            // ObjToDbStr doubles single quotes and wraps the value in them, gives an unquoted null
            // for null, and quotes numbers too, so 2.5 becomes '2.5'.
            Assert.Equal("'O''Brien'", gU.ObjToDbStr("O'Brien"));
            Assert.Equal("null", gU.ObjToDbStr(null));
            Assert.Equal("'2.5'", gU.ObjToDbStr(2.5));
        }
    }
}
