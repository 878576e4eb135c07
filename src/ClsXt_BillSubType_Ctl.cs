/*
 * Maintains rows of the Xt_BillSubType tree table through its own ClsCN connection. AddNew inserts
 * the values held in oModel, and ModifyByID updates the row with a given HItemID. Each of these
 * writes runs in one transaction that also sets HEndflag to 0 on oModel.HParentID, marking that
 * parent as having children. HavParentCode checks whether another active row already uses a number
 * and records that row's HItemID in oModel.
 */
using System;
using Model;
using DBUtility;
using SQLHelper;
using Pub_Class;
using System.Data;

namespace DAL
{
    public class ClsXt_BillSubType_Ctl : ClsGy_Base_Ctl
    {
        /// <summary>
        /// Connection used for every transaction and query in this class.
        /// </summary>
        SQLHelper.ClsCN oCn = new SQLHelper.ClsCN();
        /// <summary>
        /// Input for AddNew and ModifyByID; HavParentCode also writes the matching HItemID into it.
        /// </summary>
        public ClsXt_BillSubType_Model oModel = new ClsXt_BillSubType_Model();

        public string HOldNumber;

        #region 构造函数
        /// <summary>
        /// MvarItemKey names the table that the parent reset, the update and the lookup statements
        /// build their SQL from.
        /// </summary>
        public ClsXt_BillSubType_Ctl()
        {
            MvarItemKey = "Xt_BillSubType";
            MvarReportTitle = "单据子类型";
            oModel = new ClsXt_BillSubType_Model();
        } 
        #endregion

        private static string SqlText(object sValue)
        {
            return sValue == null ? "" : sValue.ToString().Replace("'", "''");
        }

        #region
        /// <summary>
        /// Booleans are stored as 1 or 0, and HMakeTime comes from the server's GETDATE(). The
        /// checker, modify and stop fields are inserted as empty strings, and HIsDefault as 0.
        /// Example: inserting a row with HParentID 5 also sets HEndflag=0 on item 5, all within one
        /// commit.
        /// </summary>
        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();
                //这里新增了一个字段 HBillType
                oCn.RunProc(string.Format(@"insert into Xt_BillSubType(HNumber ,HName ,HShortNumber ,HParentID ,HLevel 
                                ,HEndFlag  ,HStopflag  ,HRemark ,HHelpCode ,HUseFlag
                                 ,HMakeTime ,HMakeEmp ,HCheckEmp ,HCheckTime ,HModifyEmp 
                                 ,HModifyTime ,HStopEmp ,HStopTime ,HUSEORGID,HCREATEORGID ,HBillType ,HIsDefault ,HBillTypeID)
                                values('{0}','{1}','{2}',{3},
                                {4},{5},{6},
                                '{7}','{8}','{9}',GETDATE(),'{10}','','',''
                                ,'','','',{11},{12},{13},{14},'')", SqlText(oModel.HNumber), SqlText(oModel.HName), SqlText(oModel.HShortNumber),
                                       oModel.HParentID, oModel.HLevel,(oModel.HEndFlag ? 1 : 0), (oModel.HStopflag ? 1 : 0),
                                       SqlText(oModel.HRemark), SqlText(oModel.HHelpCode), SqlText(oModel.HUseFlag), SqlText(oModel.HMakeEmp),
                                       oModel.HUSEORGID, oModel.HCREATEORGID, oModel.HBillType,0), ref Pub_Class.ClsPub.sExeReturnInfo);
                //重置父节点状态                
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref Pub_Class.ClsPub.sExeReturnInfo);
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();
                throw e;
            }
        } 
        #endregion
        #region
        /// <summary>
        /// Overwrites the editable fields of row sItemID from oModel. HModifyEmp is taken from
        /// oModel.HMakeEmp, and HModifyTime is set by the server. The parent named by
        /// oModel.HParentID then gets HEndflag=0 in the same transaction.
        /// </summary>
        public override bool ModifyByID(long sItemID)
        {
            try
            {
                oCn.BeginTran();

                string sSql = "Update " + MvarItemKey + " set " +
                    " HNumber='" + SqlText(oModel.HNumber) + "'," +
                    "HName='" + SqlText(oModel.HName) + "'," +
                    "HBillType='" + SqlText(oModel.HBillType) + "'," +
                    "HShortNumber='" + SqlText(oModel.HShortNumber) + "'," +
                    "HParentID=" + oModel.HParentID.ToString() + "," +
                    "HLevel=" + oModel.HLevel.ToString() + "," +
                    "HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0) + "," +
                    "HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0) + "," +
                    "HRemark= '" + SqlText(oModel.HRemark) + "'," +
                    "HHelpCode='" + SqlText(oModel.HHelpCode) + "'," +
                    "HModifyEmp ='" + SqlText(oModel.HMakeEmp) + "', " +
                     "HModifyTime   =getdate() "

                    + " Where HItemID=" + sItemID.ToString();
                oCn.RunProc(sSql, ref Pub_Class.ClsPub.sExeReturnInfo);
                //重置父节点状态
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref Pub_Class.ClsPub.sExeReturnInfo);
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();
                throw e;
            }
        } 
        #endregion

        /// <summary>
        /// Returns true when a row with HStopflag=0 has number sCode and an HItemID other than
        /// sItemID. Example: sCode "01" and sItemID 7, with item 3 numbered "01" and active,
        /// returns true and sets oModel.HItemID to 3. Passing a record's own id keeps it from
        /// matching itself.
        /// </summary>
        public override bool HavParentCode(string sCode, long sItemID)
        {

            try
            {
                DataSet ods = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey, ref Pub_Class.ClsPub.sExeReturnInfo);
                if (ods.Tables[0].Rows.Count == 0)
                    return false;
                oModel.HItemID = Convert.ToInt64(ods.Tables[0].Rows[0]["HItemID"]);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
