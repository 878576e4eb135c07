/*
 * Loads one equipment status change bill for display. ShowBill reads the main-table row for the
 * given HInterID into omodel, then reads that bill's entry rows into DetailColl, each row mapped
 * into a new sub-model. The constructor names the main table and the one sub table and sets both
 * type codes to "3916"; the other sub-table keys are left empty. Nothing here writes to the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SQLHelper;
using DBUtility;
using Pub_Class;
using Model;
namespace DAL
{
    /// <summary>
    /// Bill object for the equipment status change document; omodel and DetailColl hold the most
    /// recently shown bill.
    /// </summary>
    public class ClsSb_EquipStatusChangeBill : ClsXt_BaseBill
    {
        /// <summary>
        /// Header of the loaded bill, overwritten field by field by ShowBill.
        /// </summary>
        public ClsSb_EquipStatusChangeBillMain omodel = new ClsSb_EquipStatusChangeBillMain();
        /// <summary>
        /// Entry rows of the loaded bill, each one an equipment item with its old and new status.
        /// </summary>
        public List<ClsSb_EquipStatusChangeBillSub> DetailColl = new List<ClsSb_EquipStatusChangeBillSub>();
        #region 初始化
        /// <summary>
        /// Only MvarItemKeySub names a sub table; the empty keys mark the second to fourth sub
        /// tables as not in use for this bill.
        /// </summary>
        public ClsSb_EquipStatusChangeBill()
        {
            MvarItemKeySub = "Sb_EquipStatusChangeBillSub";//子表头
            MvarItemKeySub2 = "";//子表体
            MvarItemKeySub3 = "";//子表体
            MvarItemKeySub4 = "";//子表体

            MvarItemKey = "Sb_EquipStatusChangeBillMain";//主表
            MvarReportTitle = "设备状态变更单";
            BillType = "3916";//这个是程序指定的大类型
            HBillSubType = "3916";//这个是程序指定的小类型。
        }
        #endregion
        #region 根据唯一内码显示一张单据
        /// <summary>
        /// Returns false with the message "单据未找到！" when the main row is absent. Otherwise it fills
        /// omodel and DetailColl and returns true. Exceptions are rethrown after their message is
        /// put in sReturn.
        /// </summary>
        public override bool ShowBill(long lngBillKey, ref string sReturn)
        {
            try
            {
                DataSet ods = oCn.RunProcReturn("Select * from Sb_EquipStatusChangeBillMain Where HInterID=" + lngBillKey.ToString(), "Sb_EquipStatusChangeBillMain");
                if (ods.Tables[0].Rows.Count == 0)
                {
                    sReturn = "单据未找到！";
                    return false;
                }

                //固定操作
                omodel.HYear = ClsPub.isLong(ods.Tables[0].Rows[0]["HYear"]);
                omodel.HPeriod = ClsPub.isLong(ods.Tables[0].Rows[0]["HPeriod"]);
                omodel.HBillType = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HBillType"]);
                omodel.HBillSubType = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HBillSubType"]);
                // Almost every column here goes through a ClsPub converter, unlike the direct
                // ToString().Trim() reads in some other bills.
                omodel.HInterID = ClsPub.isLong(ods.Tables[0].Rows[0]["HInterID"]);
                omodel.HDate = ClsPub.isDate(ods.Tables[0].Rows[0]["HDate"]);
                omodel.HBillNo = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HBillNo"]);
                omodel.HBillStatus = ClsPub.isInt(ods.Tables[0].Rows[0]["HBillStatus"]);
                omodel.HCheckItemNowID = ClsPub.isLong(ods.Tables[0].Rows[0]["HCheckItemNowID"]);
                omodel.HCheckItemNextID = ClsPub.isLong(ods.Tables[0].Rows[0]["HCheckItemNextID"]);
                omodel.HCheckFlowID = ClsPub.isLong(ods.Tables[0].Rows[0]["HCheckFlowID"]);
                omodel.HRemark = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HRemark"]);
                omodel.HBackDate = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HBackDate"]);
                omodel.HBacker = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HBacker"]);
                omodel.HCheckDate = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HCheckDate"]);
                omodel.HChecker = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HChecker"]);
                omodel.HMaker = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HMaker"]);
                omodel.HMakeDate = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HMakeDate"]);
                omodel.HUpDateDate = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HUpDateDate"]);
                omodel.HUpDater = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HUpDater"]);
                omodel.HCloseDate = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HCloseDate"]);
                omodel.HCloseMan = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HCloseMan"]);
                omodel.HCloseType = ClsPub.isBool(ods.Tables[0].Rows[0]["HCloseType"]);
                omodel.HDeleteDate = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HDeleteDate"]);
                omodel.HDeleteMan = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HDeleteMan"]);
                omodel.HMainSourceBillType = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HMainSourceBillType"]);
                omodel.HMainSourceInterID = ClsPub.isLong(ods.Tables[0].Rows[0]["HMainSourceInterID"]);
                omodel.HMainSourceEntryID = ClsPub.isLong(ods.Tables[0].Rows[0]["HMainSourceEntryID"]);
                omodel.HMainSourceBillNo = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HMainSourceBillNo"]);

                omodel.HPrintQty = ClsPub.isLong(ods.Tables[0].Rows[0]["HPrintQty"]);//主表增加打印次数
                omodel.HEmpID = ClsPub.isLong(ods.Tables[0].Rows[0]["HEmpID"]);//主表增加申请人
                omodel.HDeptID = ClsPub.isLong(ods.Tables[0].Rows[0]["HDeptID"]);//主表增加申请部门
                omodel.HReason = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HReason"]);//主表增加状态变更原因
                omodel.HExplanation = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HExplanation"]);//主表增加说明
                omodel.HInnerBillNo = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HInnerBillNo"]);//主表增加内部单据号
                //子表中不同的字段
                ods = oCn.RunProcReturn("Select * from Sb_EquipStatusChangeBillSub Where HInterID=" + lngBillKey.ToString(), "Sb_EquipStatusChangeBillSub");
                // Cleared before filling so entries from an earlier bill are not mixed in.
                DetailColl.Clear();
                for (int i = 0; i < ods.Tables[0].Rows.Count; i++)
                {
                    ClsSb_EquipStatusChangeBillSub omodelSub = new ClsSb_EquipStatusChangeBillSub();
                    omodelSub.HInterID = ClsPub.isLong(ods.Tables[0].Rows[i]["HInterID"]);
                    omodelSub.HEntryID = ClsPub.isLong(ods.Tables[0].Rows[i]["HEntryID"]);
                    omodelSub.HSourceInterID = ClsPub.isLong(ods.Tables[0].Rows[i]["HSourceInterID"]);
                    omodelSub.HSourceEntryID = ClsPub.isLong(ods.Tables[0].Rows[i]["HSourceEntryID"]);
                    omodelSub.HSourceBillType = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HSourceBillType"]);
                    omodelSub.HSourceBillNo = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HSourceBillNo"]);
                    omodelSub.HRelationQty = ClsPub.isDoule(ods.Tables[0].Rows[i]["HRelationQty"]);
                    omodelSub.HRelationMoney = ClsPub.isDoule(ods.Tables[0].Rows[i]["HRelationMoney"]);
                    omodelSub.HCloseMan = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HCloseMan"]);
                    omodelSub.HCloseType = ClsPub.isBool(ods.Tables[0].Rows[i]["HCloseType"]);
                    omodelSub.HEntryCloseDate = ClsPub.isDate(ods.Tables[0].Rows[i]["HEntryCloseDate"]);
                    omodelSub.HRemark = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HRemark"]);

                    omodelSub.HBillNo_bak = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HBillNo_bak"]);
                    omodelSub.HEquipID = ClsPub.isLong(ods.Tables[0].Rows[i]["HEquipID"]);
                    omodelSub.HUnitID = ClsPub.isLong(ods.Tables[0].Rows[i]["HUnitID"]);
                    // HQtyMust is set to 0 instead of being read from the row.
                    omodelSub.HQtyMust = 0;
                    // HQty goes through isLong, while the relation quantity and money columns
                    // above go through isDoule.
                    omodelSub.HQty = ClsPub.isLong(ods.Tables[0].Rows[i]["HQty"]);

                    // Each entry keeps both status ids, the old one and the new one, so the change
                    // can be shown per equipment item.
                    omodelSub.HStatusID_Old = ClsPub.isLong(ods.Tables[0].Rows[i]["HStatusID_Old"]);
                    omodelSub.HStatusID_New = ClsPub.isLong(ods.Tables[0].Rows[i]["HStatusID_New"]);
                    DetailColl.Add(omodelSub);
                }
                // sReturn carries a success message even when the bill has no entry rows.
                sReturn = "显示单据成功！";
                return true;
            }
            catch (Exception e)
            {
                // The message is captured before rethrowing, so callers that catch the exception
                // can still read sReturn.
                sReturn = e.Message;
                throw e;
            }
        }
        #endregion
    }
}
