/*
 * Loads a bill whose header is in Pay_WorkErrTimesBillMain and whose lines, one per employee with
 * late and early counts and times, are in Pay_WorkErrTimesBillSub, and stamps its approval.
 * ShowBill fills the shared omodel and DetailColl from those tables through the inherited
 * connection oCn. Callers read the bill from those fields, while the return value only tells
 * whether the header was found. CheckBill needs only the bill key: it writes the current user and
 * a date onto the header, then passes the key to the stored procedure h_p_Gy_Employee_Update, both
 * inside one transaction on oCn. The constructor sets the inherited table keys, report title and
 * type codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Pub_Class;
using DBUtility;
namespace DAL
{
    /// <summary>
    /// 异常考勤记录单
    /// </summary>
    public class ClsPay_WorkErrTimesBill : ClsXt_BaseBill
    {
        /// <summary>
        /// 单据主表实体
        /// </summary>
        public ClsPay_WorkErrTimesBillMain omodel = new ClsPay_WorkErrTimesBillMain();

        /// <summary>
        /// 单据子表实体
        /// </summary>
        public List<ClsPay_WorkErrTimesBillSub> DetailColl = new List<ClsPay_WorkErrTimesBillSub>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ClsPay_WorkErrTimesBill()
        {
            // Only one line table is used, so the second to fourth line-table keys stay empty.
            MvarItemKeySub = "Pay_WorkErrTimesBillSub";
            MvarItemKeySub2 = "";
            MvarItemKeySub3 = "";
            MvarItemKeySub4 = "";

            MvarItemKey = "Pay_WorkErrTimesBillMain";

            MvarReportTitle = "异常考勤记录单";
            // The bill type and the subtype carry the same code.
            BillType = "2239";
            HBillSubType = "2239";

        }

        ~ClsPay_WorkErrTimesBill()
        {
            // Runs when the object is collected and only drops the reference to the line list.
            DetailColl = null;
        }

        /// <summary>
        /// SQL 字符串转义
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles every single quote so the text can sit between quotes in a SQL literal, and
            // turns null into an empty string; for example a'b becomes a''b.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 显示单据
        /// </summary>
        /// <param name="lngBillKey">单据内码</param>
        /// <param name="sReturn">返回提示信息</param>
        /// <returns></returns>
        public override bool ShowBill(long lngBillKey, ref string sReturn)
        {

            try
            {
                // The key is a long, so concatenating it adds only digits and possibly a minus
                // sign. Only the first row is read, and an empty result returns false with a
                // message, leaving omodel and DetailColl as they were.
                DataSet dsMain = oCn.RunProcReturn("Select * from Pay_WorkErrTimesBillMain Where HInterID=" + lngBillKey.ToString(), "Pay_WorkErrTimesBillMain");
                if (dsMain.Tables[0].Rows.Count == 0) { sReturn = "单据未找到！"; return false; }

                omodel.HYear = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HYear"]);
                omodel.HPeriod = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HPeriod"]);
                omodel.HBillType = ClsPub.isStrNull(dsMain.Tables[0].Rows[0]["HBillType"]);
                omodel.HBillSubType = ClsPub.isStrNull(dsMain.Tables[0].Rows[0]["HBillSubType"]);
                omodel.HInterID = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HInterID"]);
                omodel.HDate = ClsPub.isDate(dsMain.Tables[0].Rows[0]["HDate"]);
                // Fields read with ToString().Trim() turn a DBNull column into an empty string,
                // because DBNull.ToString() returns an empty string; the other fields go through
                // the ClsPub converters.
                omodel.HBillNo = dsMain.Tables[0].Rows[0]["HBillNo"].ToString().Trim();
                omodel.HBillStatus = ClsPub.isInt(dsMain.Tables[0].Rows[0]["HBillStatus"]);
                omodel.HCheckItemNowID = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HCheckItemNowID"]);
                omodel.HCheckItemNextID = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HCheckItemNextID"]);
                omodel.HCheckFlowID = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HCheckFlowID"]);
                omodel.HRemark = dsMain.Tables[0].Rows[0]["HRemark"].ToString().Trim();
                omodel.HBackDate = dsMain.Tables[0].Rows[0]["HBackDate"].ToString().Trim();
                omodel.HBacker = dsMain.Tables[0].Rows[0]["HBacker"].ToString().Trim();
                omodel.HCheckDate = dsMain.Tables[0].Rows[0]["HCheckDate"].ToString().Trim();
                omodel.HChecker = dsMain.Tables[0].Rows[0]["HChecker"].ToString().Trim();
                omodel.HMaker = dsMain.Tables[0].Rows[0]["HMaker"].ToString().Trim();
                omodel.HMakeDate = dsMain.Tables[0].Rows[0]["HMakeDate"].ToString().Trim();
                omodel.HUpDateDate = dsMain.Tables[0].Rows[0]["HUpDateDate"].ToString().Trim();
                omodel.HUpDater = dsMain.Tables[0].Rows[0]["HUpDater"].ToString().Trim();
                omodel.HCloseDate = dsMain.Tables[0].Rows[0]["HCloseDate"].ToString().Trim();
                omodel.HCloseMan = dsMain.Tables[0].Rows[0]["HCloseMan"].ToString().Trim();
                omodel.HCloseType = ClsPub.isBool(dsMain.Tables[0].Rows[0]["HCloseType"]);
                omodel.HDeleteDate = dsMain.Tables[0].Rows[0]["HDeleteDate"].ToString().Trim();
                omodel.HDeleteMan = dsMain.Tables[0].Rows[0]["HDeleteMan"].ToString().Trim();
                    omodel.HDeptID = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HDeptID"]);
                    omodel.HGroupID = ClsPub.isLong(dsMain.Tables[0].Rows[0]["HGroupID"]);
                    omodel.HPayType = ClsPub.isStrNull(dsMain.Tables[0].Rows[0]["HPayType"]);
                    omodel.HSaveType = ClsPub.isBool(dsMain.Tables[0].Rows[0]["HSaveType"]);

                // The query has no ORDER BY, so lines arrive in whatever order the database
                // returns them.
                DataSet dsSub = oCn.RunProcReturn("Select * from Pay_WorkErrTimesBillSub Where HInterID=" + lngBillKey.ToString(), "Pay_WorkErrTimesBillSub");
                ///清空单据子表实体集合
                DetailColl.Clear();
                ClsPay_WorkErrTimesBillSub omodelSub;
                // Because the list is cleared first, a repeated call replaces the lines instead of
                // appending to them; with no rows the list ends up empty.
                for (int i = 0; i < dsSub.Tables[0].Rows.Count; i++)
                {
                    omodelSub = new ClsPay_WorkErrTimesBillSub();
                    omodelSub.HInterID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HInterID"]);
                    omodelSub.HEntryID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HEntryID"]);
                    omodelSub.HSourceInterID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HSourceInterID"]);
                    omodelSub.HSourceEntryID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HSourceEntryID"]);
                    omodelSub.HSourceBillType = dsSub.Tables[0].Rows[i]["HSourceBillType"].ToString().Trim();
                    omodelSub.HSourceBillNo = dsSub.Tables[0].Rows[i]["HSourceBillNo"].ToString().Trim();
                    omodelSub.HRelationQty = ClsPub.isDoule(dsSub.Tables[0].Rows[i]["HRelationQty"]);
                    omodelSub.HRelationMoney = ClsPub.isDoule(dsSub.Tables[0].Rows[i]["HRelationMoney"]);
                    omodelSub.HCloseMan = ClsPub.isStrNull(dsSub.Tables[0].Rows[i]["HCloseMan"]);
                    omodelSub.HCloseType = ClsPub.isBool(dsSub.Tables[0].Rows[i]["HCloseType"]);
                    omodelSub.HEntryCloseDate = ClsPub.isDate(dsSub.Tables[0].Rows[i]["HEntryCloseDate"]);
                    omodelSub.HRemark = dsSub.Tables[0].Rows[i]["HRemark"].ToString().Trim();
                    omodelSub.HEmpID = ClsPub.isLong(dsSub.Tables[0].Rows[i]["HEmpID"]);
                    omodelSub.HEmpRate =ClsPub.isSingle(dsSub.Tables[0].Rows[i]["HEmpRate"]);
                    omodelSub.HOverDays =ClsPub.isSingle(dsSub.Tables[0].Rows[i]["HOverDays"]);
                    omodelSub.HLateQty =ClsPub.isLong(dsSub.Tables[0].Rows[i]["HLateQty"]);
                    omodelSub.HLateTimes =ClsPub.isSingle(dsSub.Tables[0].Rows[i]["HLateTimes"]);
                    omodelSub.HEarlyQty =ClsPub.isLong(dsSub.Tables[0].Rows[i]["HEarlyQty"]);
                    omodelSub.HEarlyTimes =ClsPub.isSingle(dsSub.Tables[0].Rows[i]["HEarlyTimes"]);
                    DetailColl.Add(omodelSub);
                }
                // The message is only set after every line has been added, so reaching it means
                // the whole bill loaded.
                sReturn = "显示单据成功！";
                return true;
            }
            catch (Exception e)
            {
                // sReturn is a ref parameter, so the message assigned here reaches the caller even
                // though the exception is rethrown.
                sReturn = e.Message;
                throw e;
            }
        }


        /// <summary>
        /// 审核单据
        /// </summary>
        /// <param name="lngBillKey">单据内码</param>
        /// <param name="sReturn">返回提示信息</param>
        /// <returns></returns>
        public bool CheckBill(long lngBillKey, ref string sReturn)
        {
            // The stamp and the employee procedure run as two separate statements in one
            // transaction. If the procedure fails, the checker and check date are rolled back.
            try
            {
                // The transaction opens before any statement runs, so nothing is written unless
                // both statements succeed.
                oCn.BeginTran();
                string sChecker = ClsPub.CurUserName;

                // Checker and date are escaped with SqlText before they are quoted into the update
                // below.
                string sCheckDate = ClsPub.GetServerDate(-1);

                ///审核单据
                oCn.RunProc(" Update Pay_WorkErrTimesBillMain set HChecker='" + SqlText(sChecker) + "',HCheckDate='" + SqlText(sCheckDate) + "' Where HInterID=" + lngBillKey.ToString()); 
               ///更新员工表
                oCn.RunProc("exec h_p_Gy_Employee_Update " + lngBillKey.ToString());
                // Commit runs only after both statements succeed; on success sReturn is cleared to
                // an empty string rather than given a message.
                oCn.Commit();

                sReturn = "";
                return true;
            }
            catch (Exception e)
            {
                // The message is stored before RollBack runs, so it is set even if the rollback
                // itself throws.
                sReturn = e.Message;
                oCn.RollBack();
                throw e;
            }
        }


    }
}
