// Stand-in for SQL Server (for running the DAL here), not the product's database.
// A command runs its T-SQL text statement by statement on SQLite (see Runner and TSql);
// a reader gives the rows of the last statement that returned columns.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand oParamHolder = new SqliteCommand();
        private StandInConnection oCn;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return oCn; }
            set { oCn = (StandInConnection)value; }
        }

        //SQLite 的事务属于连接，执行时用连接上当前的事务
        protected override DbTransaction DbTransaction { get; set; }

        protected override DbParameterCollection DbParameterCollection { get { return oParamHolder.Parameters; } }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqliteParameter();
        }

        public override int ExecuteNonQuery()
        {
            return Run().Affected;
        }

        public override object ExecuteScalar()
        {
            DataTable oTable = Run().Result;
            return oTable == null || oTable.Rows.Count == 0 ? null : oTable.Rows[0][0];
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            DataTable oTable = Run().Result ?? new DataTable();
            return oTable.CreateDataReader();
        }

        private Runner Run()
        {
            if (oCn == null) throw new InvalidOperationException("命令没有连接");
            Runner oRunner = new Runner(oCn.Inner, oCn.CurrentTran, oParamHolder.Parameters);
            oRunner.RunBatch(CommandText ?? "");
            return oRunner;
        }
    }
}
