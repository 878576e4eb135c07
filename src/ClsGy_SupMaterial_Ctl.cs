/*
 * Maintains supplier-to-material rows in the Gy_StdMinPickQty table, holding supplier, material,
 * pack type, minimum and bag quantities, and a validity date range. Callers fill the public
 * DetailColl list before AddNew or ModifyByID. Those methods execute one statement per entry
 * inside a transaction on the private oCn object, and they roll back and rethrow on failure.
 * AddNew numbers each new row from the table's current maximum ids. ShowBill refills DetailColl
 * from the rows with a given HItemID. The audit pair stamps or clears the checker, and those three
 * methods return false with the message in sReturn.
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
    /// ClsGy_SupMaterial_Ctl 供应商对应物料	
    /// </summary>
    public class ClsGy_SupMaterial_Ctl : ClsGy_Base_Ctl
    {
        /// <summary>
        /// 创建DBHelper对象
        /// </summary>
        private ClsCN oCn = new ClsCN();

        /// <summary>
        /// 明细集合
        /// </summary>
        public List<ClsGy_SupMaterial_Model> DetailColl = new List<ClsGy_SupMaterial_Model>();

        /// <summary>
        /// 编号原值
        /// </summary>
        public string HOldNumber;

        /// <summary>
        /// 构造方法
        /// </summary>
        public ClsGy_SupMaterial_Ctl()
        {
            //初始化内容
            MvarItemKey = "Gy_StdMinPickQty";
            // The item key and every statement below use Gy_StdMinPickQty even though the class
            // and title refer to supplier materials, so a table change must be made in both places
            // together.
            MvarReportTitle = "供应商对应物料资料";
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
                // Clears the audit stamp on the given HItemID; a key matching no row still returns
                // true.
                oCn.RunProc(" Update Gy_StdMinPickQty set HChecker='',HCheckDate=null Where HItemID=" + lngBillKey.ToString());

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
                // Auditing resets HUsed to 0 and stamps the current user name (quotes doubled,
                // null as empty) and the value of ClsPub.GetServerDate(-1); no further procedure
                // runs here.
                oCn.RunProc(" Update Gy_StdMinPickQty set HUsed=0,HChecker='" + (ClsPub.CurUserName ?? "").Replace("'", "''") + "',HCheckDate='" + ClsPub.GetServerDate(-1) + "' Where HItemID=" + lngBillKey.ToString());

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
        /// 增加供应商对应物料资料信息
        /// </summary>
        /// <returns></returns>
        public override bool AddNew()
        {
            try
            {
                //开始事务
                oCn.BeginTran();
                // Each entry becomes one inserted row with its dates written via
                // ToShortDateString; HUnitID, which ShowBill reads back, is not among the inserted
                // columns.
                foreach (ClsGy_SupMaterial_Model omodelEntry in DetailColl)
                {
                    //得到interid内码
                    DataSet rdsInterID;
                    Int64 mInterID = 1;
                    // The new HInterID is MAX(HInterID) + 1, read again for each entry inside the
                    // transaction so entries in one call get consecutive ids, e.g. a maximum of 99
                    // gives 100 then 101; an empty result or a value converting to 0 keeps 1.
                    rdsInterID = oCn.RunProcReturn("select MAX(HInterID) HInterID from Gy_StdMinPickQty", "Gy_StdMinPickQty");
                    if (rdsInterID.Tables[0].Rows.Count != 0 && ClsPub.isLong(rdsInterID.Tables[0].Rows[0]["HInterID"].ToString()) != 0)
                    {
                        mInterID = ClsPub.isLong(rdsInterID.Tables[0].Rows[0]["HInterID"].ToString());
                        mInterID = mInterID + 1;
                    }
                    //得到自动entryid
                    DataSet rdsEntryID;
                    Int64 mEntryID = 1;
                    // HEntryID is derived the same way on its own, so it need not equal HInterID:
                    // maximums of 99 and 250 give 100 and 251.
                    rdsEntryID = oCn.RunProcReturn("select MAX(HEntryID) HEntryID from Gy_StdMinPickQty", "Gy_StdMinPickQty");
                    if (rdsEntryID.Tables[0].Rows.Count != 0 && ClsPub.isLong(rdsEntryID.Tables[0].Rows[0]["HEntryID"].ToString()) != 0)
                    {
                        mEntryID = ClsPub.isLong(rdsEntryID.Tables[0].Rows[0]["HEntryID"].ToString());
                        mEntryID = mEntryID + 1;
                    }

                    //插入供应商最小采购量表
                    oCn.RunProc("Insert into Gy_StdMinPickQty "
                           + " (HInterID,HEntryID,HMaterID,HPackTypeID,HSupID,HMinQty,HBagQty,HBeginDate,HEndDate,HUsed,HRemark,HMaker,HMakeDate) values("
                           + mInterID.ToString()
                           + "," + mEntryID.ToString()
                            + "," + omodelEntry.HMaterID.ToString()
                            + "," + omodelEntry.HPackTypeID.ToString()
                            + "," + omodelEntry.HSupID.ToString()
                            + "," + omodelEntry.HMinQty.ToString()
                            + "," + omodelEntry.HBagQty.ToString()
                            + ",'" + omodelEntry.HBeginDate.ToShortDateString() + "'"
                            + ",'" + omodelEntry.HEndDate.ToShortDateString() + "'"
                            + "," + Convert.ToString(omodelEntry.HUsed ? 1 : 0)
                            + ",'" + (omodelEntry.HRemark ?? "").Replace("'", "''") + "'"
                            + ",'" + (omodelEntry.HMaker ?? "").Replace("'", "''") + "'"
                            + ",'" + (omodelEntry.HMakeDate ?? "").Replace("'", "''") + "'"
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
                // The rollback discards rows inserted for earlier entries, then the exception goes
                // on to the caller instead of a false result.
                throw ex;
            }
        }

        /// <summary>
        /// Gy_SupMaterial修改信息
        /// </summary>
        /// <returns></returns>
        public override bool ModifyByID(Int64 sItemID)
        {
            try
            {
                //开始事务
                oCn.BeginTran();
                // All entries update the single HItemID row, so the last entry's values are what
                // remain.
                foreach (ClsGy_SupMaterial_Model omodelEntry in DetailColl)
                {
                    // Updates material, supplier, pack type, both quantities, remark and both
                    // dates; unlike AddNew the dates use DateTime.ToString(), which includes the
                    // time part, and HUsed and HMaker are left as they were.
                    oCn.RunProc("Update Gy_StdMinPickQty set HMaterID=" + omodelEntry.HMaterID.ToString()
                        + ",HSupID =" + omodelEntry.HSupID.ToString()
                        + ",HPackTypeID =" + omodelEntry.HPackTypeID.ToString()
                        + ",HMinQty =" + omodelEntry.HMinQty.ToString()
                        + ",HBagQty =" + omodelEntry.HBagQty.ToString()
                         + ",HRemark='" + (omodelEntry.HRemark ?? "").Replace("'", "''") + "'"
                        + ",HBeginDate='" + omodelEntry.HBeginDate.ToString() + "'"
                        + ",HEndDate='" + omodelEntry.HEndDate.ToString() + "'"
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

                rdsDetail = oCn.RunProcReturn("Select * from Gy_StdMinPickQty "
                    + "Where HitemID=" + lngBillKey.ToString(), "Gy_StdMinPickQty");
                // Cleared only after the query returns, so a failed query keeps the previous
                // entries.
                DetailColl.Clear();
                for (int i = 0; i < rdsDetail.Tables[0].Rows.Count; i++)
                {
                    ClsGy_SupMaterial_Model omodelEntry = new ClsGy_SupMaterial_Model();
                    omodelEntry.HMaterID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HMaterID"]);
                    // HUnitID is read here although neither AddNew nor ModifyByID writes it.
                    omodelEntry.HUnitID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HUnitID"]);
                    omodelEntry.HSupID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HSupID"]);
                    omodelEntry.HPackTypeID = ClsPub.isLong(rdsDetail.Tables[0].Rows[i]["HPackTypeID"]);
                    omodelEntry.HMinQty = ClsPub.isDoule(rdsDetail.Tables[0].Rows[i]["HMinQty"]);
                    omodelEntry.HBagQty = ClsPub.isDoule(rdsDetail.Tables[0].Rows[i]["HBagQty"]);
                    omodelEntry.HBeginDate = ClsPub.isDate(rdsDetail.Tables[0].Rows[i]["HBeginDate"]);
                    omodelEntry.HEndDate = ClsPub.isDate(rdsDetail.Tables[0].Rows[i]["HEndDate"]);
                    omodelEntry.HRemark = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HRemark"]);
                    omodelEntry.HMaker = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HMaker"]);
                    omodelEntry.HMakeDate = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HMakeDate"]);
                    omodelEntry.HChecker = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HChecker"]);
                    omodelEntry.HCheckDate = ClsPub.isStrNull(rdsDetail.Tables[0].Rows[i]["HCheckDate"]);
                    DetailColl.Add(omodelEntry);
                }
                // An unknown key still returns true with an empty list.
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
