/*
 * Base for bills: holds a ClsCN and table-name fields that subclasses set, leaves showing a bill
 * abstract, makes add and modify fail by default, and runs two parameterized existence checks
 * against the table named by MvarItemKey, which must be set before either check runs.
 */
using System.Collections.Generic;
using System.Data;
using SQLHelper;
using Pub_Class;

namespace DBUtility
{
    /// <summary>
    /// 单据基类
    /// </summary>
    public abstract class ClsXt_BaseBill
    {
        public ClsCN oCn = new ClsCN();
        public string MvarItemKey = "";
        public string MvarItemKeySub = "";
        public string MvarItemKeySub2 = "";
        public string MvarItemKeySub3 = "";
        public string MvarItemKeySub4 = "";
        public string MvarReportTitle = "";
        public string BillType = "";
        public string HBillSubType = "";

        public abstract bool ShowBill(long lngBillKey, ref string sReturn);

        /// <summary>
        /// Returns false with an empty message unless a subclass overrides it; ModifyBill behaves
        /// the same way.
        /// </summary>
        public virtual bool AddBill(ref string sReturn)
        {
            sReturn = "";
            return false;
        }

        public virtual bool ModifyBill(long lngBillKey, ref string sReturn)
        {
            sReturn = "";
            return false;
        }

        //单据号是否已被其他单据使用
        public bool IsExistBillNo(ref string sReturn, string sBillNo, ClsPub.Enum_BillStatus oBillStatus, long lngBillKey)
        {
            // Skips the bill's own HInterID, so a bill being edited does not clash with its own
            // number; with 0 as the key, every row whose HInterID is not 0 counts. A failing query
            // throws out of this method.
            DataSet ds = oCn.RunProcReturn("select HInterID from " + MvarItemKey + " where HBillNo=@HBillNo and HInterID<>@HInterID",
                new Dictionary<string, object> { { "@HBillNo", sBillNo }, { "@HInterID", lngBillKey } }, MvarItemKey, ref sReturn);
            // With no match, sReturn keeps the empty text that RunProcReturn leaves after a
            // successful query.
            if (ds.Tables[0].Rows.Count == 0) return false;
            sReturn = "单据号已存在！";
            return true;
        }

        //单据内码是否已存在
        public bool IsExistMainID(ref string sReturn, long lngBillKey, ClsPub.Enum_BillStatus oBillStatus)
        {
            DataSet ds = oCn.RunProcReturn("select HInterID from " + MvarItemKey + " where HInterID=@HInterID",
                new Dictionary<string, object> { { "@HInterID", lngBillKey } }, MvarItemKey, ref sReturn);
            if (ds.Tables[0].Rows.Count == 0) return false;
            sReturn = "单据内码已存在！";
            return true;
        }
    }
}
