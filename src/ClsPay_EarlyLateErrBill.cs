/*
 * Loads and approves a bill that records late arrivals and early departures, with a header in
 * Pay_EarlyLateErrBillMain and details in Pay_EarlyLateErrBillSub, linked by HInterID. The
 * constructor configures the inherited ClsXt_BaseBill with these table names. ShowBill copies one
 * header into omodel and every matching detail row into DetailColl. CheckBill updates the header's
 * checker fields and calls a stored procedure inside a transaction on the inherited oCn. The two
 * public fields are instance state shared by successive calls, so each ShowBill replaces what the
 * previous one loaded, except when it returns false.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Pub_Class;
using DBUtility;

namespace DAL
{
   public class ClsPay_EarlyLateErrBill:ClsXt_BaseBill
    {
       /// <summary>
       /// A single header instance for the object's lifetime; each successful ShowBill overwrites
       /// its fields one by one.
       /// </summary>
       public Model.ClsPay_EarlyLateErrBillMain  omodel = new Model.ClsPay_EarlyLateErrBillMain();
       /// <summary>
       /// Filled only by ShowBill; between loads it still holds the previous bill's rows.
       /// </summary>
       public List<Model.ClsPay_EarlyLateErrBillSub> DetailColl = new List<Model.ClsPay_EarlyLateErrBillSub>(); //详细表数据

        /// <summary>
        /// The header and detail table names set here match the two tables ShowBill selects from.
        /// The remaining sub-table keys are emptied because this bill has no second detail table.
        /// </summary>
        public ClsPay_EarlyLateErrBill()
        {
            MvarItemKeySub = "Pay_EarlyLateErrBillSub";
            MvarItemKeySub2 = "";
            MvarItemKeySub3 = "";
            MvarItemKeySub4 = "";

            MvarItemKey = "Pay_EarlyLateErrBillMain";
            MvarReportTitle = "迟到早退记录单列表";
            BillType = "2239";
            HBillSubType = "2239";

        }

        /// <summary>
        /// Releases only the detail list; the header model and connection are left alone.
        /// </summary>
        ~ClsPay_EarlyLateErrBill()
        {
            DetailColl = null;
        }
        /// <summary>
        /// A missing header ends the method with false and a not-found message, and neither omodel
        /// nor DetailColl is changed. Any database exception is rethrown after its text is placed
        /// in sReturn.
        /// </summary>
        public override bool ShowBill(long lngBillKey, ref string sReturn)
        {
            try
            {
                DataSet odata;
                odata = oCn.RunProcReturn("Select * from Pay_EarlyLateErrBillMain Where HInterID=" + lngBillKey.ToString(), "Pay_EarlyLateErrBillMain");
                if (odata.Tables[0].Rows.Count == 0)
                { sReturn = "单据未找到！"; return false; }

                // 表头单据主信息;
                omodel.HYear = ClsPub.isLong(odata.Tables[0].Rows[0]["HYear"]);
                // Values come from row 0 only. Text audit columns pass through ToString().Trim(),
                // so a DBNull column yields an empty string, while typed columns use the ClsPub
                // conversion helpers.
                omodel.HPeriod = ClsPub.isLong(odata.Tables[0].Rows[0]["HPeriod"]);
                omodel.HBillType = ClsPub.isStrNull(odata.Tables[0].Rows[0]["HBillType"]);
                omodel.HBillSubType = ClsPub.isStrNull(odata.Tables[0].Rows[0]["HBillSubType"]);
                omodel.HInterID = ClsPub.isLong(odata.Tables[0].Rows[0]["HInterID"]);
                omodel.HDate = ClsPub.isDate(odata.Tables[0].Rows[0]["HDate"]);
                omodel.HBillNo = odata.Tables[0].Rows[0]["HBillNo"].ToString().Trim();
                omodel.HBillStatus = ClsPub.isInt(odata.Tables[0].Rows[0]["HBillStatus"]);
                omodel.HCheckItemNowID = ClsPub.isLong(odata.Tables[0].Rows[0]["HCheckItemNowID"]);
                omodel.HCheckItemNextID = ClsPub.isLong(odata.Tables[0].Rows[0]["HCheckItemNextID"]);
                omodel.HCheckFlowID = ClsPub.isLong(odata.Tables[0].Rows[0]["HCheckFlowID"]);
                omodel.HRemark = odata.Tables[0].Rows[0]["HRemark"].ToString().Trim();
                omodel.HBackDate = odata.Tables[0].Rows[0]["HBackDate"].ToString().Trim();
                omodel.HBacker = odata.Tables[0].Rows[0]["HBacker"].ToString().Trim();
                omodel.HCheckDate = odata.Tables[0].Rows[0]["HCheckDate"].ToString().Trim();
                omodel.HChecker = odata.Tables[0].Rows[0]["HChecker"].ToString().Trim();
                omodel.HMaker = odata.Tables[0].Rows[0]["HMaker"].ToString().Trim();
                omodel.HMakeDate = odata.Tables[0].Rows[0]["HMakeDate"].ToString().Trim();
                omodel.HUpDateDate = odata.Tables[0].Rows[0]["HUpDateDate"].ToString().Trim();
                omodel.HUpDater = odata.Tables[0].Rows[0]["HUpDater"].ToString().Trim();
                omodel.HCloseDate = odata.Tables[0].Rows[0]["HCloseDate"].ToString().Trim();
                omodel.HCloseMan = odata.Tables[0].Rows[0]["HCloseMan"].ToString().Trim();
                omodel.HCloseType = ClsPub.isBool(odata.Tables[0].Rows[0]["HCloseType"]);
                omodel.HDeleteDate = odata.Tables[0].Rows[0]["HDeleteDate"].ToString().Trim();
                omodel.HDeleteMan = odata.Tables[0].Rows[0]["HDeleteMan"].ToString().Trim();
                omodel.HDeptID = ClsPub.isLong(odata.Tables[0].Rows[0]["HDeptID"]);
                omodel.HGroupID = ClsPub.isLong(odata.Tables[0].Rows[0]["HGroupID"]);
                omodel.HExplanation = ClsPub.isStrNull(odata.Tables[0].Rows[0]["HExplanation"]);
                omodel.HInnerBillNo = ClsPub.isStrNull(odata.Tables[0].Rows[0]["HInnerBillNo"]);

                // Selects every detail row for the same key. Having no rows is not an error; the
                // list just ends up empty.
                odata = oCn.RunProcReturn("Select * from Pay_EarlyLateErrBillSub Where HInterID=" + lngBillKey.ToString(), "Pay_EarlyLateErrBillSub");
                // Emptied before the loop so rows from an earlier bill are not appended to.
                DetailColl.Clear();
                for (int i = 0; i < odata.Tables[0].Rows.Count; ++i)
                {
                    // A new model per row avoids all list entries sharing one object.
                    Model.ClsPay_EarlyLateErrBillSub omodelSub = new Model.ClsPay_EarlyLateErrBillSub();
                    omodelSub.HInterID = ClsPub.isLong(odata.Tables[0].Rows[i]["HInterID"]);
                    omodelSub.HEntryID = ClsPub.isLong(odata.Tables[0].Rows[i]["HEntryID"]);
                    omodelSub.HSourceInterID = ClsPub.isLong(odata.Tables[0].Rows[i]["HSourceInterID"]);
                    omodelSub.HSourceEntryID = ClsPub.isLong(odata.Tables[0].Rows[i]["HSourceEntryID"]);
                    omodelSub.HSourceBillType = odata.Tables[0].Rows[i]["HSourceBillType"].ToString().Trim();
                    omodelSub.HSourceBillNo = odata.Tables[0].Rows[i]["HSourceBillNo"].ToString().Trim();
                    omodelSub.HRelationQty =  ClsPub.isDoule(odata.Tables[0].Rows[i]["HRelationQty"]);
                    omodelSub.HRelationMoney = ClsPub.isDoule(odata.Tables[0].Rows[i]["HRelationMoney"]);
                    omodelSub.HCloseMan = ClsPub.isStrNull(odata.Tables[0].Rows[i]["HCloseMan"]);
                    omodelSub.HCloseType = ClsPub.isBool(odata.Tables[0].Rows[i]["HCloseType"]);
                    omodelSub.HEntryCloseDate = ClsPub.isDate(odata.Tables[0].Rows[i]["HEntryCloseDate"]);
                    omodelSub.HRemark = odata.Tables[0].Rows[i]["HRemark"].ToString().Trim();

                    // The counts of late and early events are read through isLong, and the
                    // matching time amounts through isSingle, so counts and durations have
                    // different numeric types in the model.
                    omodelSub.HEmpID = ClsPub.isLong(odata.Tables[0].Rows[i]["HEmpID"]);
                    omodelSub.HLateQty = ClsPub.isLong(odata.Tables[0].Rows[i]["HLateQty"]);
                    omodelSub.HLateTimes = ClsPub.isSingle(odata.Tables[0].Rows[i]["HLateTimes"]);
                    omodelSub.HEarlyQty = ClsPub.isLong(odata.Tables[0].Rows[i]["HEarlyQty"]);
                    omodelSub.HEarlyTimes =   ClsPub.isSingle(odata.Tables[0].Rows[i]["HEarlyTimes"]);
                    DetailColl.Add(omodelSub);
                }
                // Reached only after both queries succeed and every detail row is added.
                sReturn = "显示单据成功！";
                return true;
            }
            catch (Exception ex)
            {
                // sReturn is set before the rethrow so the ref argument carries the error text to
                // a caller that catches it.
                sReturn = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Stamps the current user and a server date as checker on the header, then executes
        /// h_p_Gy_Employee_Update with the bill key. The transaction opened first makes both writes
        /// commit or roll back as one unit.
        /// </summary>
        public bool CheckBill(long lngBillKey, ref string sReturn)
        {
           try 
	       {	        
                 oCn.BeginTran();
                 string sUserName = ClsPub.CurUserName;
                 string sCheckDate = ClsPub.GetServerDate(-1);
                // The user name is escaped by doubling single quotes, and a null name is written
                // as empty. For example, ab'c becomes ab''c. The key is appended as its decimal
                // text.
                oCn.RunProc(" Update Pay_EarlyLateErrBillMain set HChecker='" + (sUserName ?? "").Replace("'", "''") + "',HCheckDate='" + sCheckDate + "' Where HInterID=" + lngBillKey.ToString());
   
                // This runs after the header update, so the procedure sees the bill already
                // stamped. The two statements are sent as separate calls in one transaction.
                oCn.RunProc("exec h_p_Gy_Employee_Update " + lngBillKey.ToString());
                oCn.Commit();

                // A successful check returns true with an empty sReturn.
                sReturn = "";
               return true ;
	       }
           catch (Exception ex)
           {
               sReturn = ex.Message;
               // Rolling back before the rethrow means a failure in the update or the procedure
               // leaves the header unchanged.
               oCn.RollBack();
               throw ex; 
           }


        }


    }
}
