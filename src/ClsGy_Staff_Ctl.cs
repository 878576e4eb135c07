/*
 * Persists staff records to Gy_Staff from the public oModel, including organisation, person, post,
 * card and department IDs. AddNew inserts every column, while ModifyByID rewrites the basic fields
 * plus the department. Each method runs in a transaction on the private connection, then clears
 * HEndflag on the HParentID row. On an exception it rolls back and throws again. HavParentCode
 * reports whether an unstopped row other than the given one already uses a number.
 */
using System;
using System.Data;
using DBUtility;
using SQLHelper;
using Pub_Class;



namespace DAL
{
    /// <summary>
    /// 员工设置数据访问
    /// </summary>
    public class ClsGy_Staff_Ctl : ClsGy_Base_Ctl
    {
        private ClsCN oCn = new ClsCN();

        //基础资料类
        public Model.ClsGy_Staff_Model oModel = new Model.ClsGy_Staff_Model();

        public string HOldNumber;

        public ClsGy_Staff_Ctl()
        {
            // MvarItemKey is the table name that every statement below builds on.
            MvarItemKey = "Gy_Staff";
            MvarReportTitle = "员工设置";
            oModel = new Model.ClsGy_Staff_Model();
        }

        /// <summary>
        /// 新增员工
        /// </summary>
        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();

                // The insert has seventeen columns. HUSEORGID through HDEPTID, six columns, are
                // spliced as unquoted numbers. HSTAFFNUMBER and the other text fields are quoted
                // strings with doubled quotes. For example, HDEPTID 12 appears as ,12, while an
                // HSTAFFNUMBER of a'b appears as 'a''b'.
                oCn.RunProc("Insert into " + MvarItemKey + "  "
                    + " (HNumber,HName,HHelpCode,HShortNumber,HParentID,HLevel,HEndFlag,HStopflag,HRemark,HUseFlag,HUSEORGID,HCREATEORGID,HPERSONID,HPOSTID,HFIRSTCARDID,HDEPTID,HSTAFFNUMBER) "
                    + " Values('" + SqlText(oModel.HNumber) + "','" + SqlText(oModel.HName) + "','" + SqlText(oModel.HHelpCode) + "','" + SqlText(oModel.HShortNumber) + "'," + oModel.HParentID.ToString() + "," + oModel.HLevel.ToString() + "," + Convert.ToString(oModel.HEndFlag ? 1 : 0) + "," + Convert.ToString(oModel.HStopflag ? 1 : 0) + ",'" + SqlText(oModel.HRemark) + "','" + SqlText(oModel.HUseFlag) + "'," + oModel.HUSEORGID.ToString() + "," + oModel.HCREATEORGID.ToString() + "," + oModel.HPERSONID.ToString() + "," + oModel.HPOSTID.ToString() + "," + oModel.HFIRSTCARDID.ToString() + "," + oModel.HDEPTID.ToString() + ",'" + SqlText(oModel.HSTAFFNUMBER) + "')", ref ClsPub.sExeReturnInfo);

                // Clears HEndflag on the row that HParentID names. If the parent ID belongs to no
                // row, the statement changes nothing and the transaction still reaches Commit.
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                oCn.RollBack();
                // Any exception rolls back and then propagates, so this method returns only true.
                throw ex;
            }
        }

        /// <summary>
        /// 修改员工
        /// </summary>
        /// <param name="sItemID"></param>
        /// <returns></returns>
        public override bool ModifyByID(long sItemID)
        {
            try
            {
                oCn.BeginTran();

                // HDEPTID is the only ID column this statement updates. HUseFlag, the
                // organisation, person, post and card IDs, and HSTAFFNUMBER keep their inserted
                // values.
                oCn.RunProc("Update " + MvarItemKey + " set "
                    + " HNumber='" + SqlText(oModel.HNumber)
                    + "',HName='" + SqlText(oModel.HName)
                    + "',HShortNumber='" + SqlText(oModel.HShortNumber)
                    + "',HHelpCode='" + SqlText(oModel.HHelpCode)
                    + "',HLevel=" + oModel.HLevel.ToString()
                    + ",HParentID=" + oModel.HParentID.ToString()
                    + ",HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0)
                    + ",HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0)
                    + ",HRemark= '" + SqlText(oModel.HRemark) + "',HDEPTID=" + oModel.HDEPTID.ToString() + " Where HItemID=" + sItemID.ToString(), ref ClsPub.sExeReturnInfo);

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
                DataSet dsTmp = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey, ref ClsPub.sExeReturnInfo);

                // Zero rows means no other unstopped staff row has this number.
                if (dsTmp.Tables[0].Rows.Count == 0) return false;
                // As a side effect, the matching row's ID replaces oModel.HItemID. Set
                // oModel.HItemID again before relying on it.
                oModel.HItemID = Convert.ToInt64(dsTmp.Tables[0].Rows[0]["HItemID"]);

                return true;
            }
            catch (Exception ex) { throw ex; }
        }

        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }


    }
}
