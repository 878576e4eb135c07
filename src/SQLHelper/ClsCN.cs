/*
 * Wraps one lazily built ADO.NET connection, picked by provider name from the DAL connection
 * string, and routes every RunProc and RunProcReturn overload into Run. With no transaction, each
 * call opens the connection and closes it again; after BeginTran, calls share the open connection
 * inside the transaction until Commit or RollBack ends it and closes the connection. CnClose rolls
 * back anything pending, and CnDispose also drops the connection so the next call builds a new
 * one. Errors are copied into the caller's sReturn and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace SQLHelper
{
    /// <summary>
    /// 数据库连接类：一个实例一个连接，连接串取自配置文件 connectionStrings 中的 DAL 项，
    /// providerName 通过 DbProviderFactories 选定 ADO.NET 提供程序（SQL Server 为 System.Data.SqlClient）
    /// </summary>
    public class ClsCN
    {
        public const string ConnectionName = "DAL";

        /// <summary>
        /// Set only when the Connection getter first builds oCn; RunProcReturn's data adapter needs
        /// it, and every path into Run goes through that getter first.
        /// </summary>
        private DbProviderFactory oFactory;
        private DbConnection oCn;
        private DbTransaction oTran;

        private DbConnection Connection
        {
            get
            {
                if (oCn == null)
                {
                    ConnectionStringSettings oSetting = ConfigurationManager.ConnectionStrings[ConnectionName];
                    // A missing DAL entry fails at the first database call, not when the object is
                    // created.
                    if (oSetting == null) throw new ConfigurationErrorsException("配置文件中没有连接串 " + ConnectionName);
                    oFactory = DbProviderFactories.GetFactory(oSetting.ProviderName);
                    oCn = oFactory.CreateConnection();
                    oCn.ConnectionString = oSetting.ConnectionString;
                }
                return oCn;
            }
        }

        //开始事务
        public void BeginTran()
        {
            if (Connection.State != ConnectionState.Open) oCn.Open();
            oTran = oCn.BeginTransaction();
        }

        //提交事务
        public void Commit()
        {
            // Does nothing without a transaction, so Commit or RollBack may be called again or on
            // a fresh instance.
            if (oTran == null) return;
            oTran.Commit();
            EndTran();
        }

        //回滚事务
        public void RollBack()
        {
            if (oTran == null) return;
            oTran.Rollback();
            EndTran();
        }

        private void EndTran()
        {
            // Closing here means the next call without a transaction opens the connection afresh
            // in Run.
            oTran.Dispose();
            oTran = null;
            oCn.Close();
        }

        //关闭连接，未结束的事务回滚
        public void CnClose()
        {
            // Any uncommitted transaction is discarded before the close; a null or already closed
            // connection is passed over.
            RollBack();
            if (oCn != null) oCn.Close();
        }

        //释放连接，下次调用重新连接
        public void CnDispose()
        {
            CnClose();
            if (oCn != null) oCn.Dispose();
            // Clearing the reference makes the Connection getter read the config and build a new
            // connection on the next call.
            oCn = null;
        }

        public bool RunProc(string sSQL)
        {
            string sReturn = "";
            return RunProc(sSQL, ref sReturn);
        }

        public bool RunProc(string sSQL, ref string sReturn)
        {
            return RunProc(sSQL, null, ref sReturn);
        }

        /// <summary>
        /// 执行语句，oParams 的值绑定到同名参数
        /// </summary>
        public bool RunProc(string sSQL, IDictionary<string, object> oParams, ref string sReturn)
        {
            // The row count from ExecuteNonQuery is ignored, so a statement touching no rows still
            // returns true; failures throw instead of returning false.
            return Run(sSQL, oParams, ref sReturn, oCmd => { oCmd.ExecuteNonQuery(); return true; });
        }

        public DataSet RunProcReturn(string sSQL, string sTableName)
        {
            string sReturn = "";
            return RunProcReturn(sSQL, sTableName, ref sReturn);
        }

        public DataSet RunProcReturn(string sSQL, string sTableName, ref string sReturn)
        {
            return RunProcReturn(sSQL, null, sTableName, ref sReturn);
        }

        /// <summary>
        /// 执行查询，oParams 的值绑定到同名参数；返回的 DataSet 第一张表为结果行
        /// </summary>
        public DataSet RunProcReturn(string sSQL, IDictionary<string, object> oParams, string sTableName, ref string sReturn)
        {
            return Run(sSQL, oParams, ref sReturn, oCmd =>
            {
                // Fills one table named sTableName, so callers read ds.Tables[0]; a query with no
                // rows still yields that table with zero rows.
                DataSet ds = new DataSet();
                DbDataAdapter oAdapter = oFactory.CreateDataAdapter();
                oAdapter.SelectCommand = oCmd;
                oAdapter.Fill(ds, sTableName);
                return ds;
            });
        }

        //有事务时在事务内执行，否则为本次调用打开连接、执行后关闭
        private T Run<T>(string sSQL, IDictionary<string, object> oParams, ref string sReturn, Func<DbCommand, T> oWork)
        {
            // Decided before opening: with a transaction the connection is already open and must
            // stay so; without one, this call opens it and must close it.
            bool bOwnOpen = oTran == null;
            try
            {
                if (bOwnOpen) Connection.Open();
                using (DbCommand oCmd = oCn.CreateCommand())
                {
                    oCmd.CommandText = sSQL;
                    oCmd.Transaction = oTran;
                    if (oParams != null)
                    {
                        foreach (KeyValuePair<string, object> oPair in oParams)
                        {
                            DbParameter oParam = oCmd.CreateParameter();
                            oParam.ParameterName = oPair.Key;
                            // Maps C# null to DBNull.Value so the parameter is sent as SQL NULL.
                            oParam.Value = oPair.Value ?? DBNull.Value;
                            oCmd.Parameters.Add(oParam);
                        }
                    }
                    T oResult = oWork(oCmd);
                    // Cleared only after success, so after a failure sReturn holds the exception
                    // message instead.
                    sReturn = "";
                    return oResult;
                }
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                // Rethrows after recording the message; an active transaction is not rolled back
                // here, which is left to RollBack or CnClose.
                throw;
            }
            finally
            {
                // Closes only a connection this call opened; a transaction's connection stays open
                // for the next statement.
                if (bOwnOpen && oCn != null) oCn.Close();
            }
        }
    }
}
