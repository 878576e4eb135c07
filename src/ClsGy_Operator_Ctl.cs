/*
 * Inserts and updates Gy_Operator rows, which link to a parent through HParentID, taking every
 * value from oModel. AddNew and ModifyByID each run their row statement and then set HEndflag to 0
 * on the row whose HItemID is oModel.HParentID. Both run between BeginTran and Commit on oCn, and
 * any exception triggers RollBack and is rethrown. HavParentCode tells whether another active row
 * uses a number and copies that row's HItemID into oModel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DBUtility;
using SQLHelper;
using Pub_Class;

//C#				供工具模块调用基类
//类名称			ClsGy_Operator_Ctl
//类别				供工具模块调用
//主要功能			供工具模块调用
//创建   日期		2010-06-10

namespace DAL
{
    public class ClsGy_Operator_Ctl : ClsGy_Base_Ctl
    {
        /// <summary>
        /// Every statement of this class goes through this one connection object, which also holds
        /// the open transaction between BeginTran and Commit or RollBack.
        /// </summary>
        ClsCN oCn = new ClsCN();
        public string HOldNumber;
        public Model.ClsGy_Operator_Model oModel = new Model.ClsGy_Operator_Model();

        public ClsGy_Operator_Ctl()
        {
            MvarItemKey = "Gy_Operator";
            MvarReportTitle = "业务员设置";

            oModel = new Model.ClsGy_Operator_Model();
        }

        /// <summary>
        /// Doubles single quotes and maps null to an empty string, so it's becomes it''s inside a
        /// quoted literal.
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

                // No make time, maker or creating-org column is written here. HOperatorId, HSEQ,
                // HStaffId and HIsUse are added unquoted via ToString, and HOperatorType is added
                // as quoted text.
                oCn.RunProc("Insert into " + MvarItemKey + "  (HNumber,HName,HHelpCode,HShortNumber,HParentID,HLevel,HEndFlag,HStopflag,HRemark,HUseFlag,HUSEORGID,HOperatorId,HOperatorType,HSEQ,HStaffId,HIsUse)  Values('" + SqlText(oModel.HNumber) + "','" + SqlText(oModel.HName) + "','" + SqlText(oModel.HHelpCode) + "','" + SqlText(oModel.HShortNumber) + "'," + oModel.HParentID.ToString() + "," + oModel.HLevel.ToString() + "," + Convert.ToString(oModel.HEndFlag ? 1 : 0) + "," + Convert.ToString(oModel.HStopflag ? 1 : 0) + ",'" + SqlText(oModel.HRemark) + "','" + SqlText(oModel.HUseFlag) + "'," + oModel.HUSEORGID.ToString() + "," + oModel.HOperatorId.ToString() + ",'" + SqlText(oModel.HOperatorType) + "'," + oModel.HSEQ.ToString() + "," + oModel.HStaffId.ToString() + "," + oModel.HIsUse.ToString() + ")", ref ClsPub.sExeReturnInfo);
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

                // Only the shared tree and text columns change; the operator-specific columns,
                // HUseFlag and the modify stamp columns keep their stored values.
                oCn.RunProc("Update " + MvarItemKey + " set  HNumber='" + SqlText(oModel.HNumber) + "',HName='" + SqlText(oModel.HName) + "',HShortNumber='" + SqlText(oModel.HShortNumber) + "',HHelpCode='" + SqlText(oModel.HHelpCode) + "',HLevel=" + oModel.HLevel.ToString() + ",HParentID=" + oModel.HParentID.ToString() + ",HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0) + ",HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0) + ",HRemark= '" + SqlText(oModel.HRemark) + "' Where HItemID=" + sItemID.ToString(), ref ClsPub.sExeReturnInfo);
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
                // The query skips stopped rows and the row sItemID itself, so editing a record
                // without changing its number returns false.
                DataSet ds = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey, ref ClsPub.sExeReturnInfo);

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return false;
                }


                // With more than one match, the HItemID of the first returned row is kept.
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
