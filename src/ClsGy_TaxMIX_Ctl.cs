/*
 * Saves a tax combination as one Gy_TaxMIXMain header row built from oModel, plus one Gy_TaxMIXSub
 * row for each entry in DetailColl. The two are linked through HTaxMixID. AddNew inserts the
 * header, reads back its new identity, then inserts each detail with an HEntryID one above the
 * current maximum. ModifyByID updates the header, deletes the existing details and inserts
 * DetailColl again. Both methods wrap all their statements in one BeginTran/Commit on the private
 * connection, clear HEndflag on the HParentID row last, and roll back and throw again on an
 * exception.
 */
using System;
using System.Data;
using DBUtility;
using SQLHelper;
using Pub_Class;
using System.Collections.Generic;
using Model;

namespace DAL
{
    /// <summary>
    /// 税组合设置数据访问
    /// </summary>
    public class ClsGy_TaxMIX_Ctl : ClsGy_Base_Ctl
    {
        private ClsCN oCn = new ClsCN();

        //基础资料类
        public Model.ClsGy_TaxMIXMain_Model oModel = new Model.ClsGy_TaxMIXMain_Model();
        /// <summary>
        /// These are the detail lines for the header in oModel. Both write methods insert one
        /// Gy_TaxMIXSub row per element, in list order. An empty list produces a header with no
        /// details.
        /// </summary>
        public List<ClsGy_TaxMIXSub_Model> DetailColl = new List<ClsGy_TaxMIXSub_Model>();
        public string HOldNumber;

        public ClsGy_TaxMIX_Ctl()
        {
            MvarItemKey = "Gy_TaxMIXMain";
            MvarReportTitle = "税组合设置";
            oModel = new Model.ClsGy_TaxMIXMain_Model();
        }

        /// <summary>
        /// 新增税组合及其明细
        /// </summary>
        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();

                // HMakeTime is written as the client's DateTime.Now text, not a server-side time.
                // HHelpCode is not part of this insert.
                oCn.RunProc("Insert into Gy_TaxMIXMain "
                    + " (HNumber,HName,HShortNumber,HParentID,HLevel,HEndFlag,HStopflag,HRemark,HUseFlag,HUSEORGID,HCREATEORGID,HMakeEmp,HMakeTime,HCheckEmp,HModifyEmp,HStopEmp) "
                    + " Values('" + SqlText(oModel.HNumber) + "','" + SqlText(oModel.HName) + "','" + SqlText(oModel.HShortNumber) + "'," + oModel.HParentID.ToString() + "," + oModel.HLevel.ToString() + "," + Convert.ToString(oModel.HEndFlag ? 1 : 0) + "," + Convert.ToString(oModel.HStopflag ? 1 : 0) + ",'" + SqlText(oModel.HRemark) + "','" + SqlText(oModel.HUseFlag) + "'," + oModel.HUSEORGID.ToString() + "," + oModel.HCREATEORGID.ToString() + ",'" + SqlText(oModel.HMakeEmp) + "','" + DateTime.Now.ToString() + "','" + SqlText(oModel.HCheckEmp) + "','" + SqlText(oModel.HModifyEmp) + "','" + SqlText(oModel.HStopEmp) + "')", ref ClsPub.sExeReturnInfo);
                DataSet dsItemID;

                // The value stays 0 when the identity query returns no row, or when isLong turns
                // its value into 0. In that case the details are inserted with HTaxMixID 0.
                long lHItemID = 0;

                // The new header's ID is read back as the identity this connection just inserted,
                // so another session's header can't be taken for it.
                dsItemID = oCn.RunProcReturn("select @@IDENTITY HItemID", "Gy_TaxMIXMain");

                if (dsItemID.Tables[0].Rows.Count != 0)
                {
                    if (ClsPub.isLong(dsItemID.Tables[0].Rows[0]["HItemID"].ToString()) != 0)
                    {
                        lHItemID = ClsPub.isLong(dsItemID.Tables[0].Rows[0]["HItemID"].ToString());
                    }
                }

                foreach (ClsGy_TaxMIXSub_Model oDetail in DetailColl)
                {


                    DataSet dsEntryID;

                    long lHEntryID = 0;

                    // The maximum is re-read on every pass because the previous detail's insert
                    // has already raised it. With a current maximum of 7, the first detail gets 8,
                    // and the next pass reads 8 and gets 9.
                    dsEntryID = oCn.RunProcReturn("select MAX(HEntryID) HEntryID from Gy_TaxMIXSub", "Gy_TaxMIXSub");

                    if (dsEntryID.Tables[0].Rows.Count != 0)
                    {
                        lHEntryID = ClsPub.isLong(dsEntryID.Tables[0].Rows[0]["HEntryID"].ToString()) + 1;
                    }

                    // FTAXRATEID is spliced unquoted as a number. The benchmark and its
                    // corresponding value are quoted strings with doubled quotes. The header ID
                    // and the entry ID computed above complete the row.
                    oCn.RunProc(@"Insert into Gy_TaxMIXSub  
                                    (HTAXBENCHMARK,FTAXRATEID,FTAXBENCHMARKCORRVALUE,HTaxMixID,HEntryID) values(" +
                                        "'" + SqlText(oDetail.HTAXBENCHMARK) + "'," +
                                        oDetail.FTAXRATEID + "," +
                                        "'" + SqlText(oDetail.FTAXBENCHMARKCORRVALUE) + "'," +
                                        lHItemID + "," + lHEntryID + ") ");

                }
                // This runs after all details and before Commit, so the parent-flag change shares
                // one bracket with the header and its details.
                oCn.RunProc("Update Gy_TaxMIXMain set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception ex)
            {
                oCn.RollBack();
                // RollBack precedes the rethrow, so header and detail statements already sent are
                // rolled back together with the header.
                throw ex;
            }
        }

        /// <summary>
        /// 修改税组合及其明细
        /// </summary>
        /// <param name="sItemID"></param>
        /// <returns></returns>
        public override bool ModifyByID(long sItemID)
        {
            try
            {
                oCn.BeginTran();

                // The header is located by sItemID, but the detail delete and reinsert below use
                // oModel.HItemID. The caller must therefore set both to the same header ID.
                oCn.RunProc("Update " + MvarItemKey + " set "
                    + " HNumber='" + SqlText(oModel.HNumber)
                    + "',HName='" + SqlText(oModel.HName)
                    + "',HShortNumber='" + SqlText(oModel.HShortNumber)
                    + "',HHelpCode='" + SqlText(oModel.HHelpCode)
                    + "',HLevel=" + oModel.HLevel.ToString()
                    + ",HParentID=" + oModel.HParentID.ToString()
                    + ",HEndflag=" + Convert.ToString(oModel.HEndFlag ? 1 : 0)
                    + ",HStopflag=" + Convert.ToString(oModel.HStopflag ? 1 : 0)
                    + ",HRemark= '" + SqlText(oModel.HRemark) + "' Where HItemID=" + sItemID.ToString(), ref ClsPub.sExeReturnInfo);

                // Every existing detail of the header is removed first, so DetailColl must hold
                // the complete new set of lines, not only the changed ones.
                oCn.RunProc("delete from Gy_TaxMIXSub where HTaxMixID = " + oModel.HItemID);

                foreach (ClsGy_TaxMIXSub_Model oDetail in DetailColl)
                {
                    // The values match AddNew's detail insert except for HEntryID, which this
                    // statement does not set.
                    oCn.RunProc(@"Insert into Gy_TaxMIXSub  
                                    (HTAXBENCHMARK,FTAXRATEID,FTAXBENCHMARKCORRVALUE,HTaxMixID) values(" +
                                        "'" + SqlText(oDetail.HTAXBENCHMARK) + "'," +
                                        oDetail.FTAXRATEID + "," +
                                        "'" + SqlText(oDetail.FTAXBENCHMARKCORRVALUE) + "'," +
                                        oModel.HItemID + ") ");
                }

                // The parent-flag update comes last, after the detail rewrite and before Commit.
                oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID="
                    + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);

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
                DataSet dsTmp = oCn.RunProcReturn("Select * from " + MvarItemKey
                    + " Where HStopflag=0 and HNumber='" + SqlText(sCode)
                    + "' and HItemID<>" + sItemID.ToString(), MvarItemKey, ref ClsPub.sExeReturnInfo);

                // Matching is on HNumber among rows with HStopflag=0, excluding sItemID.
                if (dsTmp.Tables[0].Rows.Count == 0) return false;
                // On a match, the found ID replaces oModel.HItemID, and ModifyByID later deletes
                // details by that value. Run this check before loading oModel.HItemID for an edit.
                oModel.HItemID = Convert.ToInt64(dsTmp.Tables[0].Rows[0]["HItemID"]);

                return true;
            }
            catch (Exception ex) { throw ex; }
        }

        private static string SqlText(object value)
        {
            // Used only for text values; FTAXRATEID and the IDs are concatenated without it.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }


    }
}
