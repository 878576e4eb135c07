/*
 * Writes tax-rate records to Gy_TaxRate from the public oModel, including the numeric HTaxRate.
 * AddNew inserts a full row with a server-side creation time, and writes the check, modify and
 * stop columns as empty strings. ModifyByID rewrites the editable fields and sets HModifyEmp and
 * HModifyTime. Both methods bracket their statements in BeginTran/Commit on the private
 * connection, clear HEndflag on the HParentID row afterwards, and on an exception roll back and
 * throw again. HavParentCode checks whether an unstopped row other than sItemID already uses a
 * number.
 */
using System;
using System.Data;
using DBUtility;
using SQLHelper;
using Pub_Class;



namespace DAL
{
    /// <summary>
    /// 税率数据访问
    /// </summary>
    public class ClsGy_TaxRate_Ctl : ClsGy_Base_Ctl
    {
        private ClsCN oCn = new ClsCN();

        //基础资料类
        public Model.ClsGy_TaxRate_Model oModel = new Model.ClsGy_TaxRate_Model();

        public string HOldNumber;

        public ClsGy_TaxRate_Ctl()
        {
            // This key is also the table name for the update, parent-flag and lookup statements.
            MvarItemKey = "Gy_TaxRate";
            MvarReportTitle = "税率";
            oModel = new Model.ClsGy_TaxRate_Model();
        }

        /// <summary>
        /// 新增税率
        /// </summary>
        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();

                // HTaxRate fills {2} unquoted, so its ToString() text must read as a SQL number; a
                // rate of 13 gives ,13,. Because HTaxRate is inserted at {2}, the later
                // placeholders move up by one: {11} is HMakeEmp, and {12} and {13} are HUSEORGID
                // and HCREATEORGID. HMakeTime comes from GETDATE().
                oCn.RunProc(String.Format(
                                @"insert into Gy_TaxRate(HNumber,HName ,HTaxRate,HShortNumber  ,HParentID ,HLevel 
                                ,HEndFlag  ,HStopflag  ,HRemark ,HHelpCode ,HUseFlag
                                 ,HMakeTime ,HMakeEmp ,HCheckEmp ,HCheckTime ,HModifyEmp 
                                 ,HModifyTime ,HStopEmp ,HStopTime ,HUSEORGID,HCREATEORGID)
                                values('{0}','{1}',{2},'{3}',{4},{5}
                                ,{6},{7},'{8}','{9}','{10}'
                                ,GETDATE(),'{11}','','',''
                                ,'','','',{12},{13})",
                                SqlText(oModel.HNumber), SqlText(oModel.HName), oModel.HTaxRate, SqlText(oModel.HShortNumber),
                                oModel.HParentID, oModel.HLevel
                                ,
                                oModel.HEndFlag ? 1 : 0,
                                oModel.HStopflag ? 1 : 0,
                                SqlText(oModel.HRemark),
                                SqlText(oModel.HHelpCode),
                                SqlText(oModel.HUseFlag),
                                SqlText(oModel.HMakeEmp)
                                ,
                                oModel.HUSEORGID,
                                oModel.HCREATEORGID), ref ClsPub.sExeReturnInfo);


                // This runs after the insert, inside the transaction. A parent ID that matches no
                // row leaves the table unchanged.
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                oCn.RollBack();
                // RollBack is followed by a rethrow, so callers see either true or an exception.
                throw ex;
            }
        }

        /// <summary>
        /// 修改税率
        /// </summary>
        /// <param name="sItemID"></param>
        /// <returns></returns>
        public override bool ModifyByID(long sItemID)
        {
            try
            {
                oCn.BeginTran();

                // Here HTaxRate is written inside quotes, whereas AddNew writes it unquoted, so a
                // rate of 13 is sent as '13'. HModifyEmp is copied from HMakeEmp, and HModifyTime
                // comes from getdate().
                oCn.RunProc("Update " + MvarItemKey + " set "
    + " HNumber='" + SqlText(oModel.HNumber)
    + "',HName='" + SqlText(oModel.HName)
    + "',HTaxRate='" + oModel.HTaxRate.ToString() +
    "',HShortNumber='" + SqlText(oModel.HShortNumber)
    + "',HParentID=" + oModel.HParentID.ToString()
    + ",HLevel=" + oModel.HLevel.ToString()
    + ",HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0)
    + ",HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0)
    + ",HRemark= '" + SqlText(oModel.HRemark)
    + "',HHelpCode='" + SqlText(oModel.HHelpCode)
    + "',HModifyEmp ='" + SqlText(oModel.HMakeEmp)
    + "',HModifyTime   =getdate() "
    + "Where HItemID=" + sItemID.ToString(), ref ClsPub.sExeReturnInfo);


                // Only the current parent is touched. A parent that the row has just left keeps
                // its HEndflag.
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                oCn.RollBack();
                throw ex;
            }
        }

        /// <summary>
        /// 判断编码是否已被其他未停用的项目使用
        /// </summary>
        /// <param name="sCode"></param>
        /// <param name="sItemID"></param>
        /// <returns></returns>
        public override bool HavParentCode(string sCode, long sItemID)
        {
            try
            {
                // Excluding sItemID lets an edited record keep its own number without a clash
                // being reported.
                DataSet dsTmp = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey, ref ClsPub.sExeReturnInfo);

                if (dsTmp.Tables[0].Rows.Count == 0) return false;
                // The first matching ID is kept in oModel.HItemID for the caller to read.
                oModel.HItemID = Convert.ToInt64(dsTmp.Tables[0].Rows[0]["HItemID"]);

                return true;
            }
            catch (Exception ex) { throw ex; }
        }

        private static string SqlText(object value)
        {
            // Doubling quotes is the only change made to the text. Null maps to an empty string,
            // which writes '' into the column.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }


    }
}
