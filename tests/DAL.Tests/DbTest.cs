/*
 * Base class for the database tests: before each test it deletes DAL.Tests.db beside the test
 * assembly and sets the current user to "tester", which the check assertions look for.
 */
using System;
using System.Data;
using System.IO;
using NUnit.Framework;
using Pub_Class;
using SQLHelper;

namespace DAL.Tests
{
    /// <summary>
    /// Each test starts on a fresh database: the stand-in makes it anew from schema.sql.
    /// </summary>
    public abstract class DbTest
    {
        [SetUp]
        public void FreshDatabase()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DAL.Tests.db"));
            ClsPub.CurUserName = "tester";
            ClsPub.IPAddress = "127.0.0.1";
        }

        protected static void Exec(string sSQL)
        {
            new ClsCN().RunProc(sSQL);
        }

        protected static DataTable Rows(string sSQL)
        {
            return new ClsCN().RunProcReturn(sSQL, "t").Tables[0];
        }

        protected static object Value(string sSQL)
        {
            // Returns column 0 of the first row; an empty result throws, and a NULL column comes
            // back as DBNull.Value.
            return Rows(sSQL).Rows[0][0];
        }
    }
}
