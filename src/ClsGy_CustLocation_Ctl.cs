/*
 * Writes and edits rows of the Gy_CustLocation tree table from values a caller puts in oModel.
 * AddNew and ModifyByID first run their row statement. They then set HEndflag to 0 on the row
 * whose HItemID is oModel.HParentID. Both statements run between oCn.BeginTran and Commit, and if
 * either throws, RollBack is called and the exception is rethrown. HavParentCode looks for another
 * active row with a given number and copies that row's HItemID into oModel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DBUtility;
using SQLHelper;
using Pub_Class;

//C#				供工具模块调用基类
//类名称			ClsGy_CustLocation_Ctl
//类别				供工具模块调用
//主要功能			供工具模块调用
//创建   日期		2010-06-10

namespace DAL
{
    public class ClsGy_CustLocation_Ctl : ClsGy_Base_Ctl
    {
        ClsCN oCn = new ClsCN();
        public string HOldNumber;
        /// <summary>
        /// Both write methods read every column value from this model, so it must be filled before
        /// they are called; HavParentCode overwrites its HItemID when it finds a match.
        /// </summary>
        public Model.ClsGy_CustLocation_Model oModel = new Model.ClsGy_CustLocation_Model();

        public ClsGy_CustLocation_Ctl() 
        {
            MvarItemKey = "Gy_CustLocation";
            MvarReportTitle = "客户位置";

            oModel = new Model.ClsGy_CustLocation_Model();
        }

        /// <summary>
        /// Doubles each single quote so the text stays inside its quoted SQL literal, and turns
        /// null into an empty string; for example it's becomes it''s.
        /// </summary>
        private static string SqlText(string sValue)
        {
            return sValue == null ? "" : sValue.Replace("'", "''");
        }

        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();

                // The table name is written here literally rather than taken from MvarItemKey.
                // HMakeTime comes from GETDATE(), the check, modify and stop columns start as
                // empty strings, and each bool is sent as 1 or 0.
                oCn.RunProc(string.Format(@"insert into Gy_CustLocation(HNumber,HName,HShortNumber,HParentID ,HLevel 
                                ,HEndFlag  ,HStopflag  ,HRemark ,HHelpCode ,HUseFlag
                                 ,HMakeTime ,HMakeEmp ,HCheckEmp ,HCheckTime ,HModifyEmp 
                                 ,HModifyTime ,HStopEmp ,HStopTime ,HUSEORGID,HCREATEORGID)
                                values('{0}','{1}','{2}',{3},{4}
                                ,{5},{6},'{7}','{8}','{9}'
                                ,GETDATE(),'{10}','','',''
                                ,'','','',{11},{12})", 
                                SqlText(oModel.HNumber), SqlText(oModel.HName), SqlText(oModel.HShortNumber), oModel.HParentID, oModel.HLevel
                                , oModel.HEndFlag ? 1 : 0, oModel.HStopflag ? 1 : 0, SqlText(oModel.HRemark), SqlText(oModel.HHelpCode), SqlText(oModel.HUseFlag)
                                , SqlText(oModel.HMakeEmp), oModel.HUSEORGID, oModel.HCREATEORGID)
                                , ref ClsPub.sExeReturnInfo);

                //修改父节点为非末级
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

        public override bool ModifyByID(Int64 sItemID)
        {
            try
            {
                oCn.BeginTran();

                // HModifyEmp is filled from oModel.HMakeEmp. HUseFlag, the org columns and the
                // make columns keep their stored values.
                oCn.RunProc("Update " + MvarItemKey + " set  HNumber='" + SqlText(oModel.HNumber) + "',HName='" + SqlText(oModel.HName) + "',HShortNumber='" + SqlText(oModel.HShortNumber) + "',HParentID=" + oModel.HParentID.ToString() + ",HLevel=" + oModel.HLevel.ToString() + ",HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0) + ",HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0) + ",HRemark= '" + SqlText(oModel.HRemark) + "',HHelpCode='" + SqlText(oModel.HHelpCode) + "',HModifyEmp ='" + SqlText(oModel.HMakeEmp) + "',HModifyTime   =getdate() Where HItemID=" + sItemID.ToString(), ref ClsPub.sExeReturnInfo);
                //修改父节点为非末级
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

        public override Boolean HavParentCode(string sCode, long sItemID)
        {
            try
            {
                // Excluding sItemID lets a row being edited keep its own number: editing row 7
                // with its number unchanged finds no other row and returns false. Stopped rows
                // never count.
                DataSet ds = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey, ref ClsPub.sExeReturnInfo);

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return false;
                }


                // If several rows match, only the first returned row's HItemID is kept.
                oModel.HItemID = Convert.ToInt64(ds.Tables[0].Rows[0]["HItemID"]);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
