/*
 * Stores receipt-condition records in Gy_RecCondition from the fields of the public oModel. AddNew
 * inserts a full row, takes the creation time from the server, and writes the check, modify and
 * stop columns as empty strings. ModifyByID overwrites the editable columns and records who made
 * the change and when. Both methods run their statements between BeginTran and Commit on the
 * private connection, then clear HEndflag on the HParentID row. On any exception they roll back
 * and throw again. HavParentCode checks whether the number is unique among unstopped rows.
 */
using System;
using System.Data;
using DBUtility;
using SQLHelper;
using Pub_Class;



namespace DAL
{
    /// <summary>
    /// 收款条件数据访问
    /// </summary>
    public class ClsGy_RecCondition_Ctl : ClsGy_Base_Ctl
    {
        private ClsCN oCn = new ClsCN();

        //基础资料类
        public Model.ClsGy_RecCondition_Model oModel = new Model.ClsGy_RecCondition_Model();

        public string HOldNumber;

        public ClsGy_RecCondition_Ctl()
        {
            // The constructor sets the table key that the update, parent-flag and lookup
            // statements use as their table name.
            MvarItemKey = "Gy_RecCondition";
            MvarReportTitle = "收款条件";
            oModel = new Model.ClsGy_RecCondition_Model();
        }

        /// <summary>
        /// 新增收款条件
        /// </summary>
        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();

                // The insert names Gy_RecCondition directly, which is the same value as
                // MvarItemKey. The placeholders follow the column list: {0}–{2} are number, name
                // and short number; {3}–{4} are parent and level, unquoted; {5}–{6} are the flags
                // as 1/0; {7}–{9} are remark, help code and use flag; {10} is HMakeEmp; {11}–{12}
                // are the two organisation IDs, unquoted. HMakeTime comes from GETDATE(), and the
                // six check, modify and stop columns are written as empty strings.
                oCn.RunProc(String.Format(@"insert into Gy_RecCondition(HNumber,HName ,HShortNumber  ,HParentID ,HLevel 
                                ,HEndFlag  ,HStopflag  ,HRemark ,HHelpCode ,HUseFlag
                                 ,HMakeTime ,HMakeEmp ,HCheckEmp ,HCheckTime ,HModifyEmp 
                                 ,HModifyTime ,HStopEmp ,HStopTime ,HUSEORGID,HCREATEORGID)
                                values('{0}','{1}','{2}',{3},{4}
                                ,{5},{6},'{7}','{8}','{9}'
                                ,GETDATE(),'{10}','','',''
                                ,'','','',{11},{12})",
                                SqlText(oModel.HNumber), SqlText(oModel.HName), SqlText(oModel.HShortNumber),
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

                // The parent-flag update runs after the insert, so both statements sit inside the
                // same BeginTran/Commit bracket.
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                oCn.RollBack();
                // RollBack runs first and the exception is then passed on, so a caller sees either
                // true or an exception.
                throw ex;
            }
        }

        /// <summary>
        /// 修改收款条件
        /// </summary>
        /// <param name="sItemID"></param>
        /// <returns></returns>
        public override bool ModifyByID(long sItemID)
        {
            try
            {
                oCn.BeginTran();

                // The editor comes from oModel.HMakeEmp and is written to HModifyEmp, and
                // HModifyTime is set by the server's getdate(). HUseFlag, the organisation IDs and
                // the creation columns are left unchanged.
                oCn.RunProc("Update " + MvarItemKey + " set "
                    + " HNumber='" + SqlText(oModel.HNumber)
                    + "',HName='" + SqlText(oModel.HName)
                    + "',HShortNumber='" + SqlText(oModel.HShortNumber)
                    + "',HParentID=" + oModel.HParentID.ToString()
                    + ",HLevel=" + oModel.HLevel.ToString()
                    + ",HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0)
                    + ",HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0)
                    + ",HRemark= '" + SqlText(oModel.HRemark)
                    + "',HHelpCode='" + SqlText(oModel.HHelpCode)
                    + "',HModifyEmp ='" + SqlText(oModel.HMakeEmp)
                    + "',HModifyTime   =getdate() "
                    + "Where HItemID=" + sItemID.ToString(), ref ClsPub.sExeReturnInfo);


                // Only the parent currently in oModel is touched. If HParentID was changed, the
                // former parent keeps its HEndflag value.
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
                // sItemID excludes the item's own row. When checking a number for a record that is
                // not yet saved, pass an ID that no row has.
                DataSet dsTmp = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey, ref ClsPub.sExeReturnInfo);

                // Rows with HStopflag other than 0 are never counted, so a stopped row with the
                // same number does not block this one.
                if (dsTmp.Tables[0].Rows.Count == 0) return false;
                // On a match, the first matching row's ID replaces whatever oModel.HItemID held
                // before.
                oModel.HItemID = Convert.ToInt64(dsTmp.Tables[0].Rows[0]["HItemID"]);

                return true;
            }
            catch (Exception ex) { throw ex; }
        }

        private static string SqlText(object value)
        {
            // Numeric fields bypass this method because they are formatted directly by ToString()
            // or String.Format.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }


    }
}
