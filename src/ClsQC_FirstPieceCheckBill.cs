/*
 * Loads one first-piece inspection bill and writes to it. ShowBill copies the main-table row into
 * omodel and the entry rows, in HEntryID order, into DetailColl. AddValue replaces the value-grid
 * rows of one entry with whatever the caller has put in DetailColl_Value, using a single
 * transaction on the inherited oCn. CheckBill stamps the current user and server date onto the
 * main-table row named by MvarItemKey. The constructor sets the table names and bill type codes
 * that these methods and the base class rely on, so the object must be constructed before any of
 * them runs.
 */
using System;
using Model;
using DBUtility;
using SQLHelper;
using Pub_Class;
using System.Data;
using System.Collections.Generic;
namespace DAL
{
    /// <summary>
    /// Bill object for the first-piece inspection document; its public fields are the in-memory
    /// state that ShowBill fills and AddValue reads.
    /// </summary>
    public class ClsQC_FirstPieceCheckBill : ClsXt_BaseBill
    {
        /// <summary>
        /// Header of the loaded bill; ShowBill overwrites its fields from the main table but leaves
        /// it untouched when the bill is not found.
        /// </summary>
        public ClsQC_FirstPieceCheckBillMain omodel = new ClsQC_FirstPieceCheckBillMain();
        /// <summary>
        /// Entry rows of the loaded bill; ShowBill clears and refills it on each successful load.
        /// </summary>
        public List<ClsQC_FirstPieceCheckBillSub> DetailColl = new List<ClsQC_FirstPieceCheckBillSub>();//可以多表体
        /// <summary>
        /// Value-grid rows for a single entry; the caller fills it before AddValue, and ShowBill
        /// never loads it.
        /// </summary>
        public List<ClsQC_FirstPieceCheckBillSub_ValueGrid> DetailColl_Value = new List<ClsQC_FirstPieceCheckBillSub_ValueGrid>();//一行
        #region 初始化
        /// <summary>
        /// Sets the table keys and type codes; MvarItemKey here is the table that CheckBill
        /// updates.
        /// </summary>
        public ClsQC_FirstPieceCheckBill()
        {
            MvarItemKeySub = "QC_FirstPieceCheckBillSub";//子表头
            MvarItemKeySub2 = "QC_FirstPieceCheckBillSub_ValueGrid";//子表体
            MvarItemKeySub3 = "";//子表体
            MvarItemKeySub4 = "";//子表体

            MvarItemKey = "QC_FirstPieceCheckBillMain";//主表
            MvarReportTitle = "首件检验单";
            // BillType and HBillSubType are both "7505" for this bill.
            BillType = "7505";//这个是程序指定的大类型
            HBillSubType = "7505";//这个是程序指定的小类型。 也就是单据子类型编码
        }
        #endregion

        /// <summary>
        /// Finalizer that only drops the DetailColl reference; omodel and DetailColl_Value are left
        /// as they are.
        /// </summary>
        ~ClsQC_FirstPieceCheckBill()
        {
            DetailColl = null;
        }

        /// <summary>
        /// Makes a value fit inside a quoted SQL literal: null gives an empty string, and each
        /// single quote is doubled, so O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlText(object sValue)
        {
            return sValue == null ? "" : sValue.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Replaces every value-grid row of entry HEntryID in bill HInterID with the rows in
        /// DetailColl_Value. Both ids are passed by ref but the code never changes them. With an
        /// empty DetailColl_Value the entry's rows are only deleted. On success it sets sReturn and
        /// returns true; on error it rolls back and rethrows.
        /// </summary>
        public virtual bool AddValue(ref string sReturn, ref long HInterID, ref long HEntryID)
        {
            try
            {
                // The transaction starts before the delete, so the delete and all inserts commit
                // or roll back together.
                oCn.BeginTran();
                //删除原有的
                oCn.RunProc("delete from QC_FirstPieceCheckBillSub_ValueGrid where HInterID = " + HInterID.ToString() + " and HEntryID = " + HEntryID.ToString());
                // Each list element becomes one row that carries the same HInterID and HEntryID;
                // only HSEQ and the measured values differ between rows.
                foreach (ClsQC_FirstPieceCheckBillSub_ValueGrid omodelValue in this.DetailColl_Value)//循环一行
                {
                    // HInSpectValue and HInSpectValueB are written unquoted through ToString,
                    // while the result and text value are quoted and passed through SqlText.
                    oCn.RunProc("Insert into QC_FirstPieceCheckBillSub_ValueGrid "
                        + " (HInterID,HEntryID,HSEQ,HInSpectResult,HInSpectValue,"
                        + "HInSpectValueB,HInSpectValueT) "
                        + "values(" + HInterID.ToString() + "," + HEntryID.ToString() + "," + omodelValue.HSEQ.ToString() + ",'" + SqlText(omodelValue.HInSpectResult) + "',"
                          + omodelValue.HInSpectValue.ToString() + "," + omodelValue.HInSpectValueB.ToString() + ",'" + SqlText(omodelValue.HInSpectValueT) + "') ");
                }
                sReturn = "新增检验值成功！";
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                // The message is stored and the transaction undone before the exception is
                // rethrown, so the caller gets both the exception and sReturn.
                sReturn = e.Message;
                oCn.RollBack();
                throw e;
            }
        }
        #region 根据唯一内码显示一张单据
        /// <summary>
        /// Loads bill lngBillKey into omodel and DetailColl. It returns false with a message when
        /// no main row exists, and rethrows any database or conversion error after putting its
        /// message in sReturn.
        /// </summary>
        public override bool ShowBill(long lngBillKey, ref string sReturn)
        {
            try
            {
                DataSet ods = oCn.RunProcReturn("Select * from QC_FirstPieceCheckBillMain Where HInterID=" + lngBillKey.ToString(), "QC_FirstPieceCheckBillMain");
                if (ods.Tables[0].Rows.Count == 0)
                {
                    sReturn = "单据未找到！";
                    return false;
                }

                // Numeric, date and flag columns go through ClsPub converters, while most user and
                // date-stamp columns are read with ToString().Trim().
                omodel.HInterID = ClsPub.isLong(ods.Tables[0].Rows[0]["HInterID"]);
                omodel.HBillNo = ods.Tables[0].Rows[0]["HBillNo"].ToString().Trim();
                omodel.HDate = ClsPub.isDate(ods.Tables[0].Rows[0]["HDate"]);
                omodel.HYear = ClsPub.isLong(ods.Tables[0].Rows[0]["HYear"]);
                omodel.HPeriod = ClsPub.isLong(ods.Tables[0].Rows[0]["HPeriod"]);
                omodel.HCheckItemNowID = ClsPub.isLong(ods.Tables[0].Rows[0]["HCheckItemNowID"]);
                omodel.HCheckItemNextID = ClsPub.isLong(ods.Tables[0].Rows[0]["HCheckItemNextID"]);
                omodel.HCheckFlowID = ClsPub.isLong(ods.Tables[0].Rows[0]["HCheckFlowID"]);
                omodel.HRemark = ods.Tables[0].Rows[0]["HRemark"].ToString().Trim();
                omodel.HBillStatus = ClsPub.isInt(ods.Tables[0].Rows[0]["HBillStatus"]);
                omodel.HBillType = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HBillType"]);
                omodel.HBillSubType = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HBillSubType"]);
                omodel.HMaker = ods.Tables[0].Rows[0]["HMaker"].ToString().Trim();
                omodel.HMakeDate = ods.Tables[0].Rows[0]["HMakeDate"].ToString().Trim();
                omodel.HUpDateDate = ods.Tables[0].Rows[0]["HUpDateDate"].ToString().Trim();
                omodel.HUpDater = ods.Tables[0].Rows[0]["HUpDater"].ToString().Trim();
                omodel.HBackDate = ods.Tables[0].Rows[0]["HBackDate"].ToString().Trim();
                omodel.HBacker = ods.Tables[0].Rows[0]["HBacker"].ToString().Trim();
                omodel.HCheckDate = ods.Tables[0].Rows[0]["HCheckDate"].ToString().Trim();
                omodel.HChecker = ods.Tables[0].Rows[0]["HChecker"].ToString().Trim();
                omodel.HCloseDate = ods.Tables[0].Rows[0]["HCloseDate"].ToString().Trim();
                omodel.HCloseMan = ods.Tables[0].Rows[0]["HCloseMan"].ToString().Trim();
                omodel.HDeleteDate = ods.Tables[0].Rows[0]["HDeleteDate"].ToString().Trim();
                omodel.HDeleteMan = ods.Tables[0].Rows[0]["HDeleteMan"].ToString().Trim();
                omodel.HSourceID = ClsPub.isLong(ods.Tables[0].Rows[0]["HSourceID"]);
                omodel.HICMOInterID = ClsPub.isLong(ods.Tables[0].Rows[0]["HICMOInterID"]);
                omodel.HICMOBillNo = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HICMOBillNo"]);
                omodel.HICMOQty = ClsPub.isLong(ods.Tables[0].Rows[0]["HICMOQty"]);
                omodel.HProcExchInterID = ClsPub.isLong(ods.Tables[0].Rows[0]["HProcExchInterID"]);
                omodel.HProcExchEntryID = ClsPub.isLong(ods.Tables[0].Rows[0]["HProcExchEntryID"]);
                omodel.HProcExchBillNo = ClsPub.isStrNull(ods.Tables[0].Rows[0]["HProcExchBillNo"]);
                omodel.HProcExchQty = ClsPub.isLong(ods.Tables[0].Rows[0]["HProcExchQty"]);
                omodel.HMaterID = ClsPub.isLong(ods.Tables[0].Rows[0]["HMaterID"]);
                omodel.HFirstCheckEmp = ClsPub.isLong(ods.Tables[0].Rows[0]["HFirstCheckEmp"]);
                omodel.HLastResult = ClsPub.isBool(ods.Tables[0].Rows[0]["HLastResult"]);

                //子表中不同的字段
                ods = oCn.RunProcReturn("Select * from QC_FirstPieceCheckBillSub Where HInterID=" + lngBillKey.ToString() + " order by HEntryID "
                    , "QC_FirstPieceCheckBillSub");
                // Clearing first keeps rows from a previously shown bill out of the list.
                DetailColl.Clear();//清掉子表
                for (int i = 0; i < ods.Tables[0].Rows.Count; i++)
                {
                    ClsQC_FirstPieceCheckBillSub omodelSub = new ClsQC_FirstPieceCheckBillSub();
                    omodelSub.HInterID = ClsPub.isLong(ods.Tables[0].Rows[i]["HInterID"]);
                    omodelSub.HBillNo_bak = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HBillNo_bak"]);
                    omodelSub.HEntryID = ClsPub.isLong(ods.Tables[0].Rows[i]["HEntryID"]);
                    omodelSub.HCloseMan = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HCloseMan"]);
                    omodelSub.HEntryCloseDate = ClsPub.isDate(ods.Tables[0].Rows[i]["HEntryCloseDate"]);
                    omodelSub.HCloseType = ClsPub.isBool(ods.Tables[0].Rows[i]["HCloseType"]);
                    omodelSub.HRemark = ods.Tables[0].Rows[i]["HRemark"].ToString().Trim();
                    omodelSub.HSourceInterID = ClsPub.isLong(ods.Tables[0].Rows[i]["HSourceInterID"]);
                    omodelSub.HSourceEntryID = ClsPub.isLong(ods.Tables[0].Rows[i]["HSourceEntryID"]);
                    omodelSub.HSourceBillType = ods.Tables[0].Rows[i]["HSourceBillType"].ToString().Trim();
                    omodelSub.HSourceBillNo = ods.Tables[0].Rows[i]["HSourceBillNo"].ToString().Trim();
                    omodelSub.HRelationQty = ClsPub.isDoule(ods.Tables[0].Rows[i]["HRelationQty"]);
                    omodelSub.HRelationMoney = ClsPub.isDoule(ods.Tables[0].Rows[i]["HRelationMoney"]);
                    omodelSub.HQCCheckItemID = ClsPub.isLong(ods.Tables[0].Rows[i]["HQCCheckItemID"]);
                    omodelSub.HQCStd = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HQCStd"]);
                    omodelSub.HUnit = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HUnit"]);
                    omodelSub.HQCNote = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HQCNote"]);
                    omodelSub.HResult = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HResult"]);

                    // HMax, HMin and HAvg are kept as strings, not numbers.
                    omodelSub.HMax = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HMax"]);
                    omodelSub.HMin = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HMin"]);
                    omodelSub.HAvg = ClsPub.isStrNull(ods.Tables[0].Rows[i]["HAvg"]);
                    DetailColl.Add(omodelSub);
                }

                sReturn = "显示单据成功！";
                return true;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                throw e;
            }
        }
        #endregion
        #region 审核
        /// <summary>
        /// Marks bill lngBillKey as checked by writing the current user name and server date into
        /// the main table. The code does not confirm that a row matched, so it returns true
        /// whenever no exception occurs. sReturn is empty on success.
        /// </summary>
        public bool CheckBill(long lngBillKey, ref string sReturn)
        {
            try
            {
                string sUserName = ClsPub.CurUserName;
                string sCheckDate = ClsPub.GetServerDate(-1);
                oCn.RunProc(" Update " + MvarItemKey + " set HChecker='" + SqlText(sUserName) + "',HCheckDate='" + SqlText(sCheckDate) + "' Where HInterID=" + lngBillKey.ToString());
                sReturn = "";
                return true;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                throw e;
            }
        }
        #endregion
    }
}
