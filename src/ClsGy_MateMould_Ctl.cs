/*
 * Maintains the mould-to-product rows of Gy_MateMouldInfo, working from the public DetailColl
 * list. Callers fill that list before calling AddNew or ModifyByID, and ShowBill refills it from
 * the database. Every statement goes through the private oCn object. AddNew and ModifyByID wrap
 * their per-entry loops in BeginTran/Commit, and on any exception they roll back and rethrow it.
 * AbandonCheck, CheckBill and ShowBill instead return false and put the message in sReturn.
 * CheckBill stamps the checker and date and then runs h_p_Gy_MateMouldStopflag for the same key,
 * while AbandonCheck clears those stamps.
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
    /// ClsGy_MateMould_Ctl 模具对应产品	
    /// </summary>
    public class ClsGy_MateMould_Ctl : ClsGy_Base_Ctl
    {
        /// <summary>
        /// 创建DBHelper对象
        /// </summary>
        private ClsCN oCn = new ClsCN();

        /// <summary>
        /// 明细集合
        /// </summary>
        public List<ClsGy_MateMould_Model> DetailColl = new List<ClsGy_MateMould_Model>();
        
        /// <summary>
        /// 编号原值
        /// </summary>
        public string HOldNumber;

        /// <summary>
        /// 构造方法
        /// </summary>
        public ClsGy_MateMould_Ctl()
        {
            //初始化内容
            MvarItemKey = "Gy_MateMouldInfo";
            // MvarItemKey is the same table name that every SQL statement below hard-codes, so
            // changing the table means editing both the key and the literal queries.
            MvarReportTitle = "模具对应产品资料";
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
                // Clears the audit stamp on rows whose HItemID equals the key; the number is
                // concatenated directly, and a key matching no row still returns true.
                oCn.RunProc(" Update Gy_MateMouldInfo set HChecker='',HCheckDate=null Where HItemID=" + lngBillKey.ToString());

                // An empty sReturn means success; on failure it carries the exception message and
                // nothing is thrown.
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
                // Marks the row audited: HUsed is reset to 0, HChecker gets the current user name
                // with single quotes doubled (null becomes empty), and HCheckDate gets the value
                // of ClsPub.GetServerDate(-1).
                oCn.RunProc(" Update Gy_MateMouldInfo set HUsed=0,HChecker='" + (ClsPub.CurUserName ?? "").Replace("'", "''") + "',HCheckDate='" + ClsPub.GetServerDate(-1) + "' Where HItemID=" + lngBillKey.ToString());
                // The stored procedure runs after the update with the same key, so it sees the row
                // already stamped; if it throws, the method returns false with that message.
                oCn.RunProc(" exec h_p_Gy_MateMouldStopflag   " + lngBillKey.ToString());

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
        /// 增加模具对应产品信息
        /// </summary>
        /// <returns></returns>
        public override bool AddNew()
        {
            try
            {
                //开始事务
                oCn.BeginTran();
                // Each entry becomes one inserted row with HMaterID, HRelationID, HUnitID, both
                // dates as ToShortDateString text, HUsed as 1 or 0, quoted text fields, and the
                // literal '1' for HType, HMouldQty and HProcID; an empty list commits nothing and
                // still returns true.
                foreach (ClsGy_MateMould_Model omodelEntry in DetailColl)
                {
                    //得到interid内码
                    DataSet rdsInterID;
                    Int64 mInterID = 1;
                    // The next HInterID is MAX(HInterID) + 1, queried again for every entry inside
                    // the transaction, so with a current maximum of 41 two entries get 42 and then
                    // 43; if no row comes back or the value converts to 0, the default of 1 is
                    // kept.
                    rdsInterID = oCn.RunProcReturn("select MAX(HInterID) HInterID from Gy_MateMouldInfo", "Gy_MateMouldInfo");
                    if (rdsInterID.Tables[0].Rows.Count != 0 && ClsPub.isLong(rdsInterID.Tables[0].Rows[0]["HInterID"].ToString()) != 0)
                    {
                        mInterID = ClsPub.isLong(rdsInterID.Tables[0].Rows[0]["HInterID"].ToString());
                        mInterID = mInterID + 1;
                    }
                    //得到自动entryid
                    DataSet rdsEntryID;
                    Int64 mEntryID = 1;
                    // HEntryID is numbered the same way but independently of HInterID, so maximums
                    // of 41 and 7 give the new row HInterID 42 and HEntryID 8.
                    rdsEntryID = oCn.RunProcReturn("select MAX(HEntryID) HEntryID from Gy_MateMouldInfo", "Gy_MateMouldInfo");
                    if (rdsEntryID.Tables[0].Rows.Count != 0 && ClsPub.isLong(rdsEntryID.Tables[0].Rows[0]["HEntryID"].ToString()) != 0)
                    {
                        mEntryID = ClsPub.isLong(rdsEntryID.Tables[0].Rows[0]["HEntryID"].ToString());
                        mEntryID = mEntryID + 1;
                    }

                    //插入单据
                    oCn.RunProc("Insert into Gy_MateMouldInfo "
                           + " (HInterID,HEntryID,HMaterID,HRelationID,HUnitID,HBeginDate,HEndDate,HUsed,HRemark,HMaker,HMakeDate,HType,HMouldQty,HProcID) values("
                           + mInterID.ToString()
                           + "," + mEntryID.ToString()    
                            + "," + omodelEntry.HMaterID.ToString()
                            + "," + omodelEntry.HRelationID.ToString()
                            + "," + omodelEntry.HUnitID.ToString()
                            + ",'" + omodelEntry.HBeginDate.ToShortDateString() + "'"
                            + ",'" + omodelEntry.HEndDate.ToShortDateString() + "'"
                            + "," + Convert.ToString(omodelEntry.HUsed ? 1 : 0)
                            + ",'" + (omodelEntry.HRemark ?? "").Replace("'", "''") + "'"
                            + ",'" + (omodelEntry.HMaker ?? "").Replace("'", "''") + "'"
                            + ",'" + (omodelEntry.HMakeDate ?? "").Replace("'", "''") + "'"
                            + ",'1'"
                             + ",'1'"
                              + ",'1'"
                            + ") ");
                }
                //提交数据
                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                //发生错误则回滚事务
                oCn.RollBack();
                // After the rollback the exception is rethrown, so callers of AddNew get an
                // exception rather than a false result.
                throw ex;
            }
        }

        /// <summary>
        /// 模具对应产品修改信息
        /// </summary>
        /// <returns></returns>
        public override bool ModifyByID(Int64 sItemID)
        {
            try
            {
                //开始事务
                oCn.BeginTran();
                // Every entry updates the same HItemID row, so with several entries the row keeps
                // the last entry's values; only HRemark, HMaterID, HRelationID and HUnitID change,
                // and the ids are written as quoted strings.
                foreach (ClsGy_MateMould_Model omodelEntry in DetailColl)
                {
                    oCn.RunProc("Update Gy_MateMouldInfo set HRemark='" + (omodelEntry.HRemark ?? "").Replace("'", "''") + "'"
                        + ",HMaterID='" + omodelEntry.HMaterID.ToString() + "'"
                         + ",HRelationID='" + omodelEntry.HRelationID.ToString() + "'"
                          + ",HUnitID='" + omodelEntry.HUnitID.ToString() + "'"
                        + "Where HItemID ='" + sItemID.ToString() + "'", ref ClsPub.sExeReturnInfo);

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

                rdsDetail = oCn.RunProcReturn("Select * from Gy_MateMouldInfo "
                    + "Where HitemID=" + lngBillKey.ToString(), "Gy_MateMouldInfo");
                // The list is cleared only after the query returns, so a failed query leaves the
                // previous DetailColl contents in place.
                DetailColl.Clear();
                for (int i = 0; i < rdsDetail.Tables[0].Rows.Count; i++)
                {
                    // Only the columns read below are copied back; HUsed, HType, HMouldQty and
                    // HProcID keep the model's defaults.
                    ClsGy_MateMould_Model omodelEntry = new ClsGy_MateMould_Model();
                    omodelEntry.HMaterID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HMaterID"]);
                    omodelEntry.HRelationID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HRelationID"]);
                    omodelEntry.HUnitID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HUnitID"]);
                    omodelEntry.HBeginDate = ClsPub.isDate(rdsDetail.Tables[0].Rows[i]["HBeginDate"]);
                    omodelEntry.HEndDate = ClsPub.isDate(rdsDetail.Tables[0].Rows[i]["HEndDate"]);
                    omodelEntry.HRemark = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HRemark"]);
                    omodelEntry.HMaker = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HMaker"]);
                    omodelEntry.HMakeDate = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HMakeDate"]);
                    omodelEntry.HChecker = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HChecker"]);
                    omodelEntry.HCheckDate = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HCheckDate"]);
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

    }
}
