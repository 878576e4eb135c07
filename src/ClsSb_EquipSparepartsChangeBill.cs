/*
 * Reads one bill's header row from Sb_EquipSparepartsChangeBillMain and its detail rows from
 * Sb_EquipSparepartsChangeBillSub, both selected by HInterID, into public model fields. The
 * constructor sets the main and detail table names, report title and bill type codes on the
 * inherited ClsXt_BaseBill fields. ShowBill first fills omodel from the header; only if that row
 * exists does it clear DetailColl and rebuild it row by row. Each detail line carries both an old
 * and a new material ID. Callers should read omodel and DetailColl only after ShowBill returns
 * true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pub_Class;//数据层公用结构

namespace DAL
{
    public class ClsSb_EquipSparepartsChangeBill : DBUtility.ClsXt_BaseBill
    {
        /// <summary>
        /// Header model, reused across calls; its fields are reassigned on each successful
        /// ShowBill.
        /// </summary>
        public Model.ClsSb_EquipSparepartsChangeBillMain omodel = new Model.ClsSb_EquipSparepartsChangeBillMain();		//单据实体类
        /// <summary>
        /// Detail lines for the bill most recently loaded, rebuilt by ShowBill.
        /// </summary>
        public List<Model.ClsSb_EquipSparepartsChangeBillSub> DetailColl = new List<Model.ClsSb_EquipSparepartsChangeBillSub>();		//单据实体类,明细

        public ClsSb_EquipSparepartsChangeBill()
        {
            // This is the only detail table ShowBill reads, so the Sub2 to Sub4 names are left
            // empty.
            MvarItemKeySub = "Sb_EquipSparepartsChangeBillSub";	//明细表名
            MvarItemKeySub2 = "";			//明细表名2
            MvarItemKeySub3 = "";			//明细表名3
            MvarItemKeySub4 = "";			//明细表名4
            MvarItemKey = "Sb_EquipSparepartsChangeBillMain";			//主表名
            MvarReportTitle = "设备备品备件变更单";		      //报表标题
            // BillType and HBillSubType are given the same code.
            BillType = "3981";				//单据类型
            HBillSubType = "3981";
        }

        //显示单据
        public override bool ShowBill(long lngBillKey, ref string sReturn)
        {
            // Not found gives false, a successful load gives true, and an exception is rethrown
            // after its message is stored in sReturn.
            try
            {
                // lngBillKey is a long, so the appended text has only digits and an optional
                // leading minus sign.
                DataSet ds =
                    oCn.RunProcReturn("Select * from Sb_EquipSparepartsChangeBillMain Where HInterID=" +
                        lngBillKey.ToString(), "Sb_EquipSparepartsChangeBillMain");
                // Returning here skips every assignment below, so omodel and DetailColl keep their
                // earlier contents.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    sReturn = "单据未找到！";
                    return false;
                }

                // Only row 0 is used; any further rows with the same HInterID are ignored.
                omodel.HYear = ClsPub.isLong(ds.Tables[0].Rows[0]["HYear"]);
                omodel.HPeriod = ClsPub.isLong(ds.Tables[0].Rows[0]["HPeriod"]);
                omodel.HBillType = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBillType"]);
                omodel.HBillSubType = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBillSubType"]);
                omodel.HInterID = ClsPub.isLong(ds.Tables[0].Rows[0]["HInterID"]);
                omodel.HDate = ClsPub.isDate(ds.Tables[0].Rows[0]["HDate"]);
                omodel.HBillNo = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBillNo"]);
                // Status is read as an int; most other IDs here are long.
                omodel.HBillStatus = ClsPub.isInt(ds.Tables[0].Rows[0]["HBillStatus"]);//单据状态
                omodel.HCheckItemNowID = ClsPub.isLong(ds.Tables[0].Rows[0]["HCheckItemNowID"]);
                omodel.HCheckItemNextID = ClsPub.isLong(ds.Tables[0].Rows[0]["HCheckItemNextID"]);
                omodel.HCheckFlowID = ClsPub.isLong(ds.Tables[0].Rows[0]["HCheckFlowID"]);
                omodel.HRemark = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HRemark"]);
                // These audit date columns are kept as strings, unlike HDate and the detail begin
                // and end dates, which go through isDate.
                omodel.HBackDate = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBackDate"]);
                omodel.HBacker = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBacker"]);
                omodel.HCheckDate = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HCheckDate"]);
                omodel.HChecker = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HChecker"]);
                omodel.HMaker = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HMaker"]);
                omodel.HMakeDate = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HMakeDate"]);
                omodel.HUpDateDate = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HUpDateDate"]);
                omodel.HUpDater = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HUpDater"]);
                omodel.HCloseDate = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HCloseDate"]);
                omodel.HCloseMan = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HCloseMan"]);
                // The header close flag is read as a bool.
                omodel.HCloseType = ClsPub.isBool(ds.Tables[0].Rows[0]["HCloseType"]);
                omodel.HDeleteDate = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HDeleteDate"]);
                omodel.HDeleteMan = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HDeleteMan"]);
                omodel.HMainSourceBillType = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HMainSourceBillType"]);
                omodel.HMainSourceInterID = ClsPub.isLong(ds.Tables[0].Rows[0]["HMainSourceInterID"]);
                omodel.HMainSourceEntryID = ClsPub.isLong(ds.Tables[0].Rows[0]["HMainSourceEntryID"]);
                omodel.HMainSourceBillNo = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HMainSourceBillNo"]);

                omodel.HPrintQty = ClsPub.isLong(ds.Tables[0].Rows[0]["HPrintQty"]);
                omodel.HEmpID = ClsPub.isLong(ds.Tables[0].Rows[0]["HEmpID"]);
                omodel.HDeptID = ClsPub.isLong(ds.Tables[0].Rows[0]["HDeptID"]);
                omodel.HEquipID = ClsPub.isLong(ds.Tables[0].Rows[0]["HEquipID"]);
                omodel.HOrgID = ClsPub.isLong(ds.Tables[0].Rows[0]["HOrgID"]);

                // The detail rows come from a second query on the same key, with no ORDER BY, so
                // their list order follows the database.
                DataSet dsSub =
                    oCn.RunProcReturn("Select * from Sb_EquipSparepartsChangeBillSub Where HInterID=" +
                        lngBillKey.ToString(), "Sb_EquipSparepartsChangeBillSub");

                // The list is cleared before the loop so lines of an earlier bill are not kept;
                // zero detail rows still counts as success.
                DetailColl.Clear();
                Model.ClsSb_EquipSparepartsChangeBillSub odet;
                for (int i = 0; i < dsSub.Tables[0].Rows.Count; i++)
                {
                    // Each row gets its own object, so list entries share no state.
                    odet = new Model.ClsSb_EquipSparepartsChangeBillSub();
                    odet.HInterID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HInterID"]);
                    odet.HEntryID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HEntryID"]);
                    odet.HSourceInterID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HSourceInterID"]);
                    odet.HSourceEntryID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HSourceEntryID"]);
                    odet.HSourceBillType = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HSourceBillType"]);
                    odet.HSourceBillNo = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HSourceBillNo"]);
                    // Relation quantity and money are doubles, whereas HQty is read with isLong.
                    odet.HRelationQty = ClsPub.isDoule(dsSub.Tables[0].Rows[i]["HRelationQty"]);
                    odet.HRelationMoney = ClsPub.isDoule(dsSub.Tables[0].Rows[i]["HRelationMoney"]);
                    odet.HCloseMan = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HCloseMan"]);
                    odet.HCloseType = ClsPub.isBool(dsSub.Tables[0].Rows[i]["HCloseType"]);
                    odet.HEntryCloseDate = ClsPub.isDate(dsSub.Tables[0].Rows[i]["HEntryCloseDate"]);
                    odet.HRemark = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HRemark"]);

                    odet.HBillNo_bak = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HBillNo_bak"]);
                    // Each line holds both the material ID before the change and the ID after it,
                    // read from separate columns.
                    odet.HMaterID_Old = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HMaterID_Old"]);
                    odet.HMaterID_New = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HMaterID_New"]);
                    odet.HQty = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HQty"]);
                    odet.HPartAddr = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HPartAddr"]);
                    odet.HSNFlag = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HSNFlag"]);
                    odet.HBeginDate = ClsPub.isDate(dsSub.Tables[0].Rows[i]["HBeginDate"]);
                    odet.HEndDate = ClsPub.isDate(dsSub.Tables[0].Rows[i]["HEndDate"]);

                    DetailColl.Add(odet);
                }

                sReturn = "显示单据成功！";
                return true;
            }
            catch (Exception ex)
            {
                // Because sReturn is passed by ref, the message set here reaches the caller even
                // as the exception propagates.
                sReturn = ex.Message;
                throw ex;
            }
        }
    }
}
