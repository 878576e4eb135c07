// Stand-in for SQL Server (for running the DAL here), not the product's database.
// Connection string: Data Source=<database file>;Schema=<schema script>. A missing database file
// is created by running the schema script batch by batch (batches split at lines holding only GO).
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class StandInConnection : DbConnection
    {
        private const int BusyTimeoutSeconds = 10;
        private static readonly object oCreateLock = new object();

        private string sConnectionString = "";
        private SqliteConnection oInner;
        /// <summary>
        /// Commands run inside this transaction whether or not their Transaction property is set.
        /// SqlClient throws when a command on a connection with a pending local transaction has
        /// none.
        /// </summary>
        internal SqliteTransaction CurrentTran;

        static StandInConnection()
        {
            SqlFunctions.Register();
        }

        internal SqliteConnection Inner
        {
            get
            {
                if (oInner == null) throw new InvalidOperationException("连接未打开");
                return oInner;
            }
        }

        public override string ConnectionString
        {
            get { return sConnectionString; }
            set { sConnectionString = value ?? ""; }
        }

        /// <summary>
        /// This is always main, the SQLite name of the opened file, whereas SqlConnection.Database
        /// gives the database named in the connection string or the current one.
        /// </summary>
        public override string Database { get { return "main"; } }

        public override string DataSource { get { return FullPath("Data Source"); } }

        public override string ServerVersion { get { return oInner == null ? "" : oInner.ServerVersion; } }

        public override ConnectionState State { get { return oInner == null ? ConnectionState.Closed : oInner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            // This throws here, while SqlConnection.ChangeDatabase switches the open connection to
            // another database.
            throw new NotSupportedException();
        }

        public override void Open()
        {
            if (oInner != null) throw new InvalidOperationException("连接已打开");
            string sFile = FullPath("Data Source");
            if (sFile == "") throw new ArgumentException("连接串中没有 Data Source");
            lock (oCreateLock)
            {
                if (!File.Exists(sFile)) CreateDatabase(sFile, FullPath("Schema"));
            }
            oInner = OpenSqlite(sFile);
        }

        public override void Close()
        {
            CurrentTran = null;
            if (oInner != null) oInner.Dispose();
            oInner = null;
        }

        /// <summary>
        /// The isolationLevel argument is ignored here, whereas SqlConnection.BeginTransaction
        /// applies the level it is given.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            //deferred：像 SQL Server 的 begin tran 一样，到第一条写语句才加锁
            CurrentTran = Inner.BeginTransaction(true);
            return new StandInTransaction(this, CurrentTran);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new StandInCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        private string FullPath(string sKey)
        {
            DbConnectionStringBuilder oBuilder = new DbConnectionStringBuilder { ConnectionString = sConnectionString };
            object oValue;
            if (!oBuilder.TryGetValue(sKey, out oValue) || Convert.ToString(oValue).Trim() == "") return "";
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Convert.ToString(oValue).Trim()));
        }

        private static SqliteConnection OpenSqlite(string sFile)
        {
            SqliteConnection oCn = new SqliteConnection("Data Source=" + sFile + ";Default Timeout=" + BusyTimeoutSeconds);
            oCn.Open();
            using (SqliteCommand oCmd = new SqliteCommand("PRAGMA busy_timeout=" + BusyTimeoutSeconds * 1000, oCn))
            {
                oCmd.ExecuteNonQuery();
            }
            return oCn;
        }

        //新库：建存储过程表，再逐批执行建库脚本；失败时删掉半成品
        private static void CreateDatabase(string sFile, string sSchema)
        {
            if (sSchema == "") throw new ArgumentException("连接串中没有 Schema，无法建库 " + sFile);
            string sScript = File.ReadAllText(sSchema, Encoding.UTF8);
            try
            {
                using (SqliteConnection oCn = OpenSqlite(sFile))
                using (SqliteTransaction oTran = oCn.BeginTransaction())
                {
                    Runner oRunner = new Runner(oCn, oTran, null);
                    oRunner.Execute("create table " + Runner.ProcTable + " (name text primary key, params text, body text)");
                    foreach (string sBatch in TSql.SplitBatches(sScript)) oRunner.RunBatch(sBatch);
                    oTran.Commit();
                }
            }
            catch
            {
                File.Delete(sFile);
                throw;
            }
        }
    }

    public sealed class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection oCn;
        private readonly SqliteTransaction oInner;

        internal StandInTransaction(StandInConnection oConnection, SqliteTransaction oTran)
        {
            oCn = oConnection;
            oInner = oTran;
        }

        protected override DbConnection DbConnection { get { return oCn; } }

        public override IsolationLevel IsolationLevel { get { return oInner.IsolationLevel; } }

        public override void Commit()
        {
            oInner.Commit();
            End();
        }

        public override void Rollback()
        {
            oInner.Rollback();
            End();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                oInner.Dispose();
                End();
            }
            base.Dispose(disposing);
        }

        private void End()
        {
            if (oCn.CurrentTran == oInner) oCn.CurrentTran = null;
        }
    }
}
