// Stand-in for SQL Server (for running the DAL here), not the product's database.
// The ADO.NET provider factory that App.config registers under system.data/DbProviderFactories.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        private StandInFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new StandInCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new StandInDataAdapter();
        }
    }

    // Fill(DataSet, table) runs SelectCommand through StandInCommand.ExecuteDbDataReader.
    public sealed class StandInDataAdapter : DbDataAdapter
    {
    }
}
