/*
 * Maintains standard work-time rows in Gy_StdWorkTimes, each keyed by material and process ids and
 * holding time, upper and lower limits, piece and price values. Callers fill the public DetailColl
 * list before AddNew or ModifyByID. Those methods run one statement per entry inside a transaction
 * on the private oCn object, and on any exception they roll back and rethrow. ShowBill works the
 * other way, refilling DetailColl from the rows with a given HItemID. The audit pair, ShowBill and
 * DeleteByMaterIDAndHProcID report failure as false rather than by exception.
 */
using System;
using System.Collections.Generic;
using SQLHelper;
using DBUtility;
using Model;
using Pub_Class;
using System.Data;

namespace DAL
{
    /// <summary>
    /// ClsGy_StdWorkTimes_Ctl 标准工时	
    /// </summary>
    public class ClsGy_StdWorkTimes_Ctl : ClsGy_Base_Ctl
    {
        /// <summary>
        /// 创建DBHelper对象
        /// </summary>
        private ClsCN oCn = new ClsCN();

        /// <summary>
        /// 当前实体信息
        /// </summary>
        public ClsGy_StdWorkTimes_Model omodel = new ClsGy_StdWorkTimes_Model();

        /// <summary>
        /// 明细集合
        /// </summary>
        public List<ClsGy_StdWorkTimes_Model> DetailColl = new List<ClsGy_StdWorkTimes_Model>();

        /// <summary>
        /// 编号原值
        /// </summary>
        public string HOldNumber;

        /// <summary>
        /// 构造方法
        /// </summary>
        public ClsGy_StdWorkTimes_Ctl()
        {
            //初始化内容
            MvarItemKey = "Gy_StdWorkTimes";
            // MvarItemKey matches the table name hard-coded in every statement below.
            MvarReportTitle = "标准工时资料";
        }

        /// <summary>
        /// 弃审
        /// </summary>
        /// <param name="lngBillKey">ItemID关键字</param>
        /// <param name="sReturn">函数的执行情况</param>
        /// <returns>成功则返回true,否则返回false</returns>
        public bool AbandonCheck(Int64 lngBillKey, ref string sReturn)
        {
            try
            {
                // Clears HChecker and HCheckDate for the given HItemID; a key matching no row
                // still counts as success.
                oCn.RunProc(" Update Gy_StdWorkTimes set HChecker='',HCheckDate=null Where HItemID=" + lngBillKey.ToString());

                sReturn = "";

                return true;
            }
            catch (Exception ex)
            {
                sReturn = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="lngBillKey">ItemID关键字</param>
        /// <param name="sReturn">函数的执行情况</param>
        /// <returns>成功则返回true,否则返回false</returns>
        public bool CheckBill(Int64 lngBillKey, ref string sReturn)
        {
            try
            {
                // Auditing also sets HStopflag to 0, along with the checker name (single quotes
                // doubled) and the value of ClsPub.GetServerDate(-1); any exception comes back as
                // its message in sReturn.
                oCn.RunProc(" Update Gy_StdWorkTimes set HStopflag=0,HChecker='" + (ClsPub.CurUserName ?? "").Replace("'", "''") + "',HCheckDate='" + ClsPub.GetServerDate(-1) + "' Where HItemID=" + lngBillKey.ToString());

                sReturn = "";

                return true;
            }
            catch (Exception ex)
            {
                sReturn = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// 增加标准工时信息
        /// </summary>
        /// <returns></returns>
        public override bool AddNew()
        {
            try
            {
                //开始事务
                oCn.BeginTran();
                // Each entry becomes one row; the insert names no HItemID or HInterID column,
                // writes the stop flag as 1 or 0 and quotes the three text fields with single
                // quotes doubled. An empty DetailColl commits an empty transaction and returns
                // true.
                foreach (ClsGy_StdWorkTimes_Model omodelEntry in DetailColl)
                {
                    //插入单据
                    oCn.RunProc("Insert into Gy_StdWorkTimes "
                           + " (HMaterID,HProcID,HStdWorkTimes,HUpperlimit,HLowerlimit,HStopflag,HMaker,HMakeDate,HRemark,HUSEORGID,HStdPiece,HStdPric) values("
                            + omodelEntry.HMaterID.ToString()
                            + "," + omodelEntry.HProcID.ToString()
                            + "," + omodelEntry.HStdWorkTimes.ToString()
                            + "," + omodelEntry.HUpperlimit.ToString()
                            + "," + omodelEntry.HLowerlimit.ToString()
                            + "," + Convert.ToString(omodelEntry.HStopflag ? 1 : 0)
                            + ",'" + (omodelEntry.HMaker ?? "").Replace("'", "''") + "'"
                            + ",'" + (omodelEntry.HMakeDate ?? "").Replace("'", "''") + "'"
                            + ",'" + (omodelEntry.HRemark ?? "").Replace("'", "''") + "'"
                              + "," + omodelEntry.HUSEORGID.ToString()
                              + "," + omodelEntry.HStdPiece.ToString()
                              + "," + omodelEntry.HStdPric.ToString()
                            + ")");
                }
                //提交数据
                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                //发生错误则回滚事务
                oCn.RollBack();
                // The rollback undoes every row already inserted for earlier entries before the
                // exception reaches the caller.
                throw ex;
            }
        }

        /// <summary>
        /// 标准工时修改信息
        /// </summary>
        /// <returns></returns>
        public override bool ModifyByID(Int64 sItemID)
        {
            try
            {
                //开始事务
                oCn.BeginTran();
                // Every entry rewrites the same HItemID row, so with two entries the row keeps the
                // second one's values; HStopflag and the audit fields are not touched.
                foreach (ClsGy_StdWorkTimes_Model omodelEntry in DetailColl)
                {

                    // For an entry with HMaterID 12 and HProcID 3 and a key of 7, the statement
                    // starts 'Update Gy_StdWorkTimes set HMaterID=12,HProcID=3' and ends ' where
                    // HItemID=7'.
                    string sSQL = "Update Gy_StdWorkTimes set HMaterID="
                      + omodelEntry.HMaterID.ToString()
                      + ",HProcID=" + omodelEntry.HProcID.ToString()
                       + ",HStdWorkTimes=" + omodelEntry.HStdWorkTimes.ToString()

                       + ",HUpperlimit=" + omodelEntry.HUpperlimit.ToString()
                        + ",HLowerlimit=" + omodelEntry.HLowerlimit.ToString()
                         + ",HMaker='" + (omodelEntry.HMaker ?? "").Replace("'", "''") + "'"
                          + ",HMakeDate='" + (omodelEntry.HMakeDate ?? "").Replace("'", "''") + "'"
                           + ",HRemark='" + (omodelEntry.HRemark ?? "").Replace("'", "''") + "'"
                             + ",HUSEORGID=" + omodelEntry.HUSEORGID.ToString()
                             + ",HStdPiece=" + omodelEntry.HStdPiece.ToString()
                             + ",HStdPric=" + omodelEntry.HStdPric.ToString()
                         + " where HItemID=" + sItemID.ToString();
                    //执行sql语句
                    oCn.RunProc(sSQL);
                }
                //提交数据
                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                //发生错误则回滚事务
                oCn.RollBack();
                throw ex;
            }
        }


        /// <summary>
        /// 单据显示
        /// </summary>
        /// <param name="lngBillKey">内码ID</param>
        /// <param name="sReturn">函数的执行情况</param>
        /// <returns>函数执行成功则返回为true,否则为false</returns>
        public bool ShowBill(Int64 lngBillKey, ref string sReturn)
        {
            try
            {
                //创建表结构=选定表结构
                DataSet rdsDetail;
                //得到查询结果

                rdsDetail = oCn.RunProcReturn("Select * from Gy_StdWorkTimes "
                    + "Where HitemID=" + lngBillKey.ToString(), "Gy_StdWorkTimes");
                // Clearing happens after the query succeeds, so a failed query leaves the old
                // entries in DetailColl.
                DetailColl.Clear();
                for (int i = 0; i < rdsDetail.Tables[0].Rows.Count; i++)
                {
                    ClsGy_StdWorkTimes_Model omodelEntry = new ClsGy_StdWorkTimes_Model();
                    omodelEntry.HMaterID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HMaterID"]);
                    omodelEntry.HProcID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HProcID"]);
                    omodelEntry.HStdWorkTimes = ClsPub.isDoule(rdsDetail.Tables[0].Rows[i]["HStdWorkTimes"]);
                    omodelEntry.HUpperlimit = ClsPub.isDoule(rdsDetail.Tables[0].Rows[i]["HUpperlimit"]);
                    omodelEntry.HLowerlimit = ClsPub.isDoule(rdsDetail.Tables[0].Rows[i]["HLowerlimit"]);
                    omodelEntry.HStdPiece = ClsPub.isDoule(rdsDetail.Tables[0].Rows[i]["HStdPiece"]);
                    omodelEntry.HStdPric = ClsPub.isDoule(rdsDetail.Tables[0].Rows[i]["HStdPric"]);
                    omodelEntry.HRemark = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HRemark"]);
                    omodelEntry.HMaker = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HMaker"]);
                    omodelEntry.HMakeDate = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HMakeDate"]);
                    // The stop flag is true only when the column's text is exactly "1"; any other
                    // text, including the empty string a null gives, reads as false.
                    omodelEntry.HStopflag = rdsDetail.Tables[0].Rows[i]["HStopflag"].ToString() == "1";
                    omodelEntry.HUSEORGID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HUSEORGID"]);

                    DetailColl.Add(omodelEntry);
                }
                // A key matching no row still reports success, leaving DetailColl empty.
                sReturn = "显示单据成功！";
                return true;
            }
            catch (Exception ex)
            {
                sReturn = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 根据物料内码和工艺内码删除单据
        /// </summary>
        /// <param name="HMaterID"></param>
        /// <param name="HProcID"></param>
        /// <returns></returns>
        public bool DeleteByMaterIDAndHProcID(Int64 HMaterID, Int64 HProcID)
        {
            try
            {
                // Removes every row that has both ids, whether that is none, one or many.
                oCn.RunProc("Delete from Gy_StdWorkTimes where HMaterID=" + HMaterID.ToString() + " and HProcID=" + HProcID.ToString());
                return true;
            }
            catch (Exception)
            {
                // Any exception is swallowed and its message is not kept, so callers only see
                // false.
                return false;
            }
        }

    }
}
