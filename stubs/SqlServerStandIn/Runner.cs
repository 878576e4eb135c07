// Stand-in for SQL Server (for running the DAL here), not the product's database.
// Runs a T-SQL batch on SQLite: create procedure keeps the procedure in a table of its own,
// exec NAME args runs its body with @params replaced by the argument text, exec(expr) runs the
// text that expr builds, anything else is translated by TSql and run statement by statement.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal sealed class Runner
    {
        public const string ProcTable = "standin_procedure";

        private readonly SqliteConnection oCn;
        private readonly SqliteTransaction oTran;
        private readonly DbParameterCollection oParams;

        /// <summary>
        /// Starts at 0 and adds only positive row counts, so a batch with no insert, update or
        /// delete gives 0. SqlCommand.ExecuteNonQuery gives -1 in that case.
        /// </summary>
        public int Affected;
        /// <summary>
        /// Each statement that returns columns replaces this table, so only the last result set of
        /// a batch survives. A SQL Server batch hands every result set to its reader.
        /// </summary>
        public DataTable Result;

        public Runner(SqliteConnection oConnection, SqliteTransaction oTransaction, DbParameterCollection oParameters)
        {
            oCn = oConnection;
            oTran = oTransaction;
            oParams = oParameters;
        }

        public void RunBatch(string sBatch)
        {
            List<string> t = TSql.Tokenize(sBatch);
            int iFirst = TSql.Next(t, -1);
            int iProc = TSql.Next(t, iFirst);
            if (TSql.Is(t, iFirst, "create") && (TSql.Is(t, iProc, "procedure") || TSql.Is(t, iProc, "proc")))
                CreateProcedure(t, TSql.Next(t, iProc));
            else
                foreach (List<string> oStatement in TSql.SplitStatements(t)) RunStatement(oStatement);
        }

        private void RunStatement(List<string> t)
        {
            int iExec = TSql.Next(t, -1);
            if (!TSql.Is(t, iExec, "exec") && !TSql.Is(t, iExec, "execute"))
            {
                Execute(TSql.Translate(t));
                return;
            }
            int iName = TSql.Next(t, iExec);
            if (t[iName] == "(")
            {
                //exec(expr)：先由 SQLite 求出语句文本，再当作一批执行
                string sExpr = TSql.Translate(t.GetRange(iName + 1, TSql.Match(t, iName) - iName - 1));
                Runner oEval = new Runner(oCn, oTran, oParams);
                oEval.Execute("select " + sExpr);
                RunBatch(Convert.ToString(oEval.Result.Rows[0][0]));
                return;
            }
            DataTable oProc = Query("select params, body from " + ProcTable + " where name = @name", t[iName].ToLowerInvariant());
            if (oProc.Rows.Count == 0) throw new InvalidOperationException("找不到存储过程 " + t[iName]);
            List<string> oArgs = new List<string>();
            string sArg = "";
            int iDepth = 0;
            for (int i = iName + 1; i < t.Count; i++)
            {
                if (t[i] == "(") iDepth++;
                else if (t[i] == ")") iDepth--;
                if (t[i] == "," && iDepth == 0) { oArgs.Add(sArg.Trim()); sArg = ""; }
                else sArg += t[i];
            }
            if (sArg.Trim() != "" || oArgs.Count > 0) oArgs.Add(sArg.Trim());
            Dictionary<string, string> oValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string[] sNames = Convert.ToString(oProc.Rows[0][0]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // A parameter with no argument, or with an empty one, becomes the text null. SQL
            // Server raises an error when a parameter that has no default is left out.
            for (int i = 0; i < sNames.Length; i++) oValues[sNames[i]] = i < oArgs.Count && oArgs[i] != "" ? oArgs[i] : "null";
            List<string> oBody = TSql.Tokenize(Convert.ToString(oProc.Rows[0][1]));
            for (int i = 0; i < oBody.Count; i++)
            {
                string sValue;
                if (oValues.TryGetValue(oBody[i], out sValue)) oBody[i] = sValue;
            }
            RunBatch(string.Concat(oBody));
        }

        //create procedure NAME @a type, @b type ... as BODY：参数名为 as 之前的 @词
        private void CreateProcedure(List<string> t, int iName)
        {
            List<string> oNames = new List<string>();
            int iAs = TSql.Next(t, iName);
            for (; iAs >= 0 && !TSql.Is(t, iAs, "as"); iAs = TSql.Next(t, iAs))
            {
                if (t[iAs].StartsWith("@")) oNames.Add(t[iAs]);
            }
            if (iAs < 0) throw new FormatException("create procedure 缺少 as");
            string sBody = string.Concat(t.GetRange(iAs + 1, t.Count - iAs - 1));
            Query("insert or replace into " + ProcTable + " (name, params, body) values (@name, @params, @body)",
                t[iName].ToLowerInvariant(), string.Join(",", oNames), sBody);
        }

        private DataTable Query(string sSQL, params string[] sValues)
        {
            using (SqliteCommand oCmd = new SqliteCommand(sSQL, oCn, oTran))
            {
                string[] sNames = { "@name", "@params", "@body" };
                for (int i = 0; i < sValues.Length; i++) oCmd.Parameters.Add(new SqliteParameter(sNames[i], sValues[i]));
                using (SqliteDataReader oReader = oCmd.ExecuteReader())
                {
                    return Load(oReader);
                }
            }
        }

        //执行一条 SQLite 语句；有列的结果留作 Result，否则累计受影响行数
        public void Execute(string sSQL)
        {
            using (SqliteCommand oCmd = new SqliteCommand(sSQL, oCn, oTran))
            {
                if (oParams != null)
                {
                    foreach (DbParameter oParam in oParams)
                    {
                        // A parameter is bound only when its name occurs somewhere in this
                        // statement's text, compared without case. SqlCommand sends every
                        // parameter in its collection with the batch.
                        if (sSQL.IndexOf(oParam.ParameterName, StringComparison.OrdinalIgnoreCase) >= 0)
                            oCmd.Parameters.Add(new SqliteParameter(oParam.ParameterName, oParam.Value));
                    }
                }
                using (SqliteDataReader oReader = oCmd.ExecuteReader())
                {
                    if (oReader.FieldCount > 0) Result = Load(oReader);
                    else if (oReader.RecordsAffected > 0) Affected += oReader.RecordsAffected;
                }
            }
        }

        //读出全部行；列类型取非空值共同的类型（不一致时为 object），无值时取 SQLite 声明的类型
        private static DataTable Load(SqliteDataReader oReader)
        {
            DataTable oTable = new DataTable();
            Type[] oTypes = new Type[oReader.FieldCount];
            for (int i = 0; i < oTypes.Length; i++) oTypes[i] = oReader.GetFieldType(i);
            List<object[]> oRows = new List<object[]>();
            while (oReader.Read())
            {
                object[] oRow = new object[oReader.FieldCount];
                oReader.GetValues(oRow);
                oRows.Add(oRow);
            }
            for (int i = 0; i < oTypes.Length; i++)
            {
                Type oType = null;
                foreach (object[] oRow in oRows)
                {
                    if (oRow[i] is DBNull) continue;
                    if (oType == null) oType = oRow[i].GetType();
                    else if (oType != oRow[i].GetType()) oType = typeof(object);
                }
                string sName = oReader.GetName(i);
                if (oTable.Columns.Contains(sName)) sName += (i + 1);
                oTable.Columns.Add(sName, oType ?? oTypes[i] ?? typeof(object));
            }
            foreach (object[] oRow in oRows) oTable.Rows.Add(oRow);
            return oTable;
        }
    }
}
