/*
 * Reads one bill's header row from Sb_EquipSparepartsBillMain and its detail rows from
 * Sb_EquipSparepartsBillSub, both selected by HInterID, into in-memory model objects. The
 * constructor sets the table names, report title and bill type codes on the inherited
 * ClsXt_BaseBill fields. ShowBill copies the header row into omodel, then clears DetailColl and
 * refills it with one object per detail row. Callers read omodel and DetailColl after ShowBill
 * returns true, and each later call overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pub_Class;//数据层公用结构

namespace DAL
{
    public class ClsSb_EquipSparepartsBill : DBUtility.ClsXt_BaseBill
    {
        /// <summary>
        /// Header model, created once and reused, so each successful ShowBill assigns its fields in
        /// place instead of replacing the object.
        /// </summary>
        public Model.ClsSb_EquipSparepartsBillMain omodel = new Model.ClsSb_EquipSparepartsBillMain();		//单据实体类
        /// <summary>
        /// Detail lines of the bill most recently loaded; ShowBill empties and refills this list.
        /// </summary>
        public List<Model.ClsSb_EquipSparepartsBillSub> DetailColl = new List<Model.ClsSb_EquipSparepartsBillSub>();		//单据实体类,明细

        public ClsSb_EquipSparepartsBill()
        {
            // ShowBill reads only this one detail table, which is why the second to fourth detail
            // table names stay empty.
            MvarItemKeySub = "Sb_EquipSparepartsBillSub";	//明细表名
            MvarItemKeySub2 = "";			//明细表名2
            MvarItemKeySub3 = "";			//明细表名3
            MvarItemKeySub4 = "";			//明细表名4
            MvarItemKey = "Sb_EquipSparepartsBillMain";			//主表名
            MvarReportTitle = "设备备品备件";		      //报表标题
            // BillType and HBillSubType are given the same code.
            BillType = "3980";				//单据类型
            HBillSubType = "3980";
        }

        //显示单据
        public override bool ShowBill(long lngBillKey, ref string sReturn)
        {
            // There are three outcomes: false with a not-found message when no header row exists,
            // true once header and detail lines are loaded, or any exception rethrown after its
            // message is put in sReturn.
            try
            {
                // The key is appended as text; long.ToString() yields only digits and an optional
                // minus sign.
                DataSet ds =
                    oCn.RunProcReturn("Select * from Sb_EquipSparepartsBillMain Where HInterID=" +
                        lngBillKey.ToString(), "Sb_EquipSparepartsBillMain");
                // Returning here leaves omodel and DetailColl exactly as the previous call left
                // them.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    sReturn = "单据未找到！";
                    return false;
                }

                // Only the first returned row is read, so the header relies on HInterID matching a
                // single row.
                omodel.HYear = ClsPub.isLong(ds.Tables[0].Rows[0]["HYear"]);
                omodel.HPeriod = ClsPub.isLong(ds.Tables[0].Rows[0]["HPeriod"]);
                omodel.HBillType = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBillType"]);
                omodel.HBillSubType = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBillSubType"]);
                omodel.HInterID = ClsPub.isLong(ds.Tables[0].Rows[0]["HInterID"]);
                omodel.HDate = ClsPub.isDate(ds.Tables[0].Rows[0]["HDate"]);
                omodel.HBillNo = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HBillNo"]);
                // HBillStatus is read as an int, while the other numeric header IDs are read as
                // long.
                omodel.HBillStatus = ClsPub.isInt(ds.Tables[0].Rows[0]["HBillStatus"]);//单据状态
                omodel.HCheckItemNowID = ClsPub.isLong(ds.Tables[0].Rows[0]["HCheckItemNowID"]);
                omodel.HCheckItemNextID = ClsPub.isLong(ds.Tables[0].Rows[0]["HCheckItemNextID"]);
                omodel.HCheckFlowID = ClsPub.isLong(ds.Tables[0].Rows[0]["HCheckFlowID"]);
                omodel.HRemark = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HRemark"]);
                // Audit dates such as back, check, make, update, close and delete are kept as
                // strings, unlike HDate, which goes through isDate.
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

                // The detail query has no ORDER BY, so the DetailColl order is whatever order the
                // database returns.
                DataSet dsSub =
                    oCn.RunProcReturn("Select * from Sb_EquipSparepartsBillSub Where HInterID=" +
                        lngBillKey.ToString(), "Sb_EquipSparepartsBillSub");

                // Clearing first stops lines of a previously shown bill from mixing in; a bill
                // with no detail rows still returns true with an empty list.
                DetailColl.Clear();
                Model.ClsSb_EquipSparepartsBillSub odet;
                for (int i = 0; i < dsSub.Tables[0].Rows.Count; i++)
                {
                    // A new object for each row keeps the list entries independent of one another.
                    odet = new Model.ClsSb_EquipSparepartsBillSub();
                    odet.HInterID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HInterID"]);
                    odet.HEntryID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HEntryID"]);
                    odet.HSourceInterID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HSourceInterID"]);
                    odet.HSourceEntryID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HSourceEntryID"]);
                    odet.HSourceBillType = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HSourceBillType"]);
                    odet.HSourceBillNo = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HSourceBillNo"]);
                    // Relation quantity and money are read as doubles, while HQty below is read
                    // with isLong.
                    odet.HRelationQty = ClsPub.isDoule(dsSub.Tables[0].Rows[i]["HRelationQty"]);
                    odet.HRelationMoney = ClsPub.isDoule(dsSub.Tables[0].Rows[i]["HRelationMoney"]);
                    odet.HCloseMan = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HCloseMan"]);
                    odet.HCloseType = ClsPub.isBool(dsSub.Tables[0].Rows[i]["HCloseType"]);
                    odet.HEntryCloseDate = ClsPub.isDate(dsSub.Tables[0].Rows[i]["HEntryCloseDate"]);
                    odet.HRemark = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HRemark"]);

                    odet.HBillNo_bak = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HBillNo_bak"]);
                    odet.HMaterID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HMaterID"]);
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
                // sReturn is a ref parameter, so the caller still sees the message even though the
                // exception keeps propagating.
                sReturn = ex.Message;
                throw ex;
            }
        }
    }
}
