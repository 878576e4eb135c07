/*
 * Writes factory day-off records to the Gy_FactoryDayOff table, taking every value from the public
 * oModel, which the caller fills in first. AddNew and ModifyByID each open a transaction on the
 * private connection, write the row, clear HEndflag on the row named by HParentID, and commit. On
 * any exception they call RollBack and throw again. ModifyByID also passes the old and new numbers
 * to a stored procedure, so HOldNumber must be set before calling it. HavParentCode looks for
 * another unstopped row with the same number and, when it finds one, leaves that row's ID in
 * oModel.HItemID.
 */
using System;
using System.Data;
using DBUtility;
using SQLHelper;
using Pub_Class;



namespace DAL
{
    /// <summary>
    /// 厂休设置数据访问
    /// </summary>
    public class ClsGy_FactoryDayOff_Ctl : ClsGy_Base_Ctl
    {
        /// <summary>
        /// BeginTran, RunProc, Commit and RollBack are all issued on this one object, so every
        /// statement a method sends sits between that method's BeginTran and its Commit or
        /// RollBack.
        /// </summary>
        private ClsCN oCn = new ClsCN();

        //基础资料类
        public Model.ClsGy_FactoryDayOff_Model oModel = new Model.ClsGy_FactoryDayOff_Model();

        /// <summary>
        /// This is the number the row had before editing. ModifyByID sends it to
        /// h_p_Gy_UpdateNumber, so assign it before that call.
        /// </summary>
        public string HOldNumber;

        public ClsGy_FactoryDayOff_Ctl()
        {
            // MvarItemKey is also the table name spliced into each statement below, so it must
            // match the database table exactly.
            MvarItemKey = "Gy_FactoryDayOff";
            MvarReportTitle = "厂休设置";
            oModel = new Model.ClsGy_FactoryDayOff_Model();
        }

        /// <summary>
        /// 新增厂休设置
        /// </summary>
        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();

                // Text values pass through SqlText, which doubles any quote in them. Numbers and
                // IDs are spliced raw, and the two booleans become 1 or 0. Both dates are written
                // with their plain ToString() text between quotes.
                oCn.RunProc("Insert into " + MvarItemKey + "  "
                    + " (HNumber,HName,HHelpCode,HShortNumber,HParentID,HLevel,HEndFlag,HStopflag,HFactoryDayOffDate,HNoFactoryDayOffDate,HRemark) "
                    + " Values('" + SqlText(oModel.HNumber) + "','" + SqlText(oModel.HName) + "','" + SqlText(oModel.HHelpCode) + "','" + SqlText(oModel.HShortNumber) + "'," + oModel.HParentID.ToString() + "," + oModel.HLevel.ToString() + "," + Convert.ToString(oModel.HEndFlag ? 1 : 0) + "," + Convert.ToString(oModel.HStopflag ? 1 : 0) + ",'" + oModel.HFactoryDayOffDate.ToString() + "','" + oModel.HNoFactoryDayOffDate.ToString() + "','" + SqlText(oModel.HRemark) + "')", ref ClsPub.sExeReturnInfo);

                // This runs after the insert, inside the same BeginTran/Commit bracket. With
                // HParentID 5, row 5 gets HEndflag=0. If no row has that ID, nothing changes.
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                oCn.RollBack();
                // Every path either returns true or throws, so callers never receive false from
                // this method.
                throw ex;
            }
        }

        /// <summary>
        /// 修改厂休设置
        /// </summary>
        /// <param name="sItemID"></param>
        /// <returns></returns>
        public override bool ModifyByID(long sItemID)
        {
            try
            {
                oCn.BeginTran();

                oCn.RunProc("Update " + MvarItemKey + " set "
                    + " HNumber='" + SqlText(oModel.HNumber)
                    + "',HName='" + SqlText(oModel.HName)
                    + "',HShortNumber='" + SqlText(oModel.HShortNumber)
                    + "',HHelpCode='" + SqlText(oModel.HHelpCode)
                    + "',HLevel=" + oModel.HLevel.ToString()
                    + ",HParentID=" + oModel.HParentID.ToString()
                    + ",HFactoryDayOffDate='" + oModel.HFactoryDayOffDate.ToString()
                    + "',HNoFactoryDayOffDate='" + oModel.HNoFactoryDayOffDate.ToString()
                    + "',HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0)
                    + ",HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0)
                    + ",HRemark= '" + SqlText(oModel.HRemark) + "' Where HItemID=" + sItemID.ToString(), ref ClsPub.sExeReturnInfo);

                // Sends the table key, the new number and HOldNumber, adding a trailing period to
                // each number. For example, new "01" and old "02" are passed as '01.' and '02.'.
                oCn.RunProc("exec h_p_Gy_UpdateNumber '" + MvarItemKey + "','" + SqlText(oModel.HNumber) + ".','" + SqlText(HOldNumber) + ".'", ref ClsPub.sExeReturnInfo);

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

                // The row whose ID equals sItemID is excluded, so an item that keeps its own
                // number is not reported as a clash.
                if (dsTmp.Tables[0].Rows.Count == 0) return false;
                // On a match, the first matching row's ID overwrites oModel.HItemID.
                oModel.HItemID = Convert.ToInt64(dsTmp.Tables[0].Rows[0]["HItemID"]);

                return true;
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Null becomes an empty string. Otherwise each single quote is doubled, so a'b is spliced
        /// as a''b inside the surrounding quotes.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }


    }
}
