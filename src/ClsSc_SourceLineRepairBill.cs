/*
 * Stores and loads a bill with one header row in Sc_SourceLineRepairBillMain and two kinds of
 * lines: repair lines with reason, type, result and process ids, and material lines with material,
 * unit and barcode. Callers fill omodel, DetailColl and DetailMaterColl, then call AddBill for a
 * new bill or ModifyBill to rewrite an existing one. Both write the header and then call
 * AddDetail, which inserts every line from the two lists, all inside one transaction on the
 * inherited connection oCn. ShowBill works the other way, reading the header and both line tables
 * back into the same three fields, with ShowSub copying the columns the two line types share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Pub_Class;
using DBUtility;
namespace DAL
{
    /// <summary>
    /// 产线返修记录单
    /// </summary>
    public class ClsSc_SourceLineRepairBill : ClsXt_BaseBill
    {
        /// <summary>
        /// 单据主表实体
        /// </summary>
        public ClsSc_SourceLineRepairBillMain omodel = new ClsSc_SourceLineRepairBillMain();

        /// <summary>
        /// 单据子表实体
        /// </summary>
        public List<ClsSc_SourceLineRepairBillSub> DetailColl = new List<ClsSc_SourceLineRepairBillSub>();

        /// <summary>
        /// 单据子表实体
        /// </summary>
        public List<ClsSc_SourceLineRepairBillSub_Mater> DetailMaterColl = new List<ClsSc_SourceLineRepairBillSub_Mater>();


        /// <summary>
        /// 构造函数
        /// </summary>
        public ClsSc_SourceLineRepairBill()
        {
            MvarItemKeySub = "Sc_SourceLineRepairBillSub";
            // Material lines use the second line-table key, which ShowBill passes as the table
            // name when loading them.
            MvarItemKeySub2 = "Sc_SourceLineRepairBillSub_Mater";
            MvarItemKeySub3 = "";
            MvarItemKeySub4 = "";

            MvarItemKey = "Sc_SourceLineRepairBillMain";

            MvarReportTitle = "产线返修记录单";
            // The bill type and the subtype carry the same code, and AddBill writes both into the
            // header.
            BillType = "3748";
            HBillSubType = "3748";

        }

        ~ClsSc_SourceLineRepairBill()
        {
            // Runs when the object is collected and drops only the DetailColl reference.
            DetailColl = null;
        }

        /// <summary>
        /// SQL 字符串转义
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles single quotes and turns null into an empty string. AddBill and AddDetail
            // apply it to every text value they quote, while numeric ids are appended without it.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 修改单据
        /// </summary>
        /// <param name="lngBillKey">单据内码</param>
        /// <param name="sReturn">返回提示信息</param>
        /// <returns></returns>
        public override bool ModifyBill(long lngBillKey, ref string sReturn)
        {
            try
            {
                // The header is updated and its lines replaced by DetailColl and DetailMaterColl,
                // all in one transaction.
                oCn.BeginTran();
                // oKey holds only the bill key and is reused by both line deletes.
                Dictionary<string, object> oKey = new Dictionary<string, object> { { "@HInterID", lngBillKey } };
                // HYear and HPeriod come from splitting HDate on '-': the first part is the year
                // and the second the period, so a month part of "03" parses to 3. An HDate without
                // a '-' or with non-numeric parts throws, and the catch rolls everything back.
                // HBillType, HBillStatus and HRemark are not in this update and keep their stored
                // values.
                oCn.RunProc("update Sc_SourceLineRepairBillMain set HYear=@HYear,HPeriod=@HPeriod,HDate=@HDate,HBillNo=@HBillNo," +
                    "HEmpID=@HEmpID,HDeptID=@HDeptID,HSourceID=@HSourceID,HProdOrgID=@HProdOrgID,HMaterID=@HMaterID,HWorkStationID=@HWorkStationID," +
                    "HProcess=@HProcess,HIPAddr=@HIPAddr,HMacAddr=@HMacAddr,HProdMac=@HProdMac,HBarCode=@HBarCode where HInterID=@HInterID",
                    new Dictionary<string, object> {
                        { "@HYear", int.Parse(omodel.HDate.Split(new char[] { '-' })[0]) }, { "@HPeriod", int.Parse(omodel.HDate.Split(new char[] { '-' })[1]) },
                        { "@HDate", omodel.HDate }, { "@HBillNo", omodel.HBillNo }, { "@HEmpID", omodel.HEmpID }, { "@HDeptID", omodel.HDeptID },
                        { "@HSourceID", omodel.HSourceID }, { "@HProdOrgID", omodel.HProdOrgID }, { "@HMaterID", omodel.HMaterID },
                        { "@HWorkStationID", omodel.HWorkStationID }, { "@HProcess", omodel.HProcess }, { "@HIPAddr", omodel.HIPAddr },
                        { "@HMacAddr", omodel.HMacAddr }, { "@HProdMac", omodel.HProdMac }, { "@HBarCode", omodel.HBarCode }, { "@HInterID", lngBillKey } },
                    ref ClsPub.sExeReturnInfo);
                // Both line tables are emptied for this key before AddDetail inserts the lists
                // again, so lines removed from DetailColl or DetailMaterColl disappear from the
                // database. AddDetail writes each line's own HInterID, not lngBillKey, so those
                // values must match for the new lines to belong to this bill.
                oCn.RunProc("delete from Sc_SourceLineRepairBillSub where HInterID=@HInterID", oKey, ref ClsPub.sExeReturnInfo);
                oCn.RunProc("delete from Sc_SourceLineRepairBillSub_Mater where HInterID=@HInterID", oKey, ref ClsPub.sExeReturnInfo);
                AddDetail();
                // sReturn is set before Commit; if Commit throws, the catch overwrites it with the
                // error message.
                sReturn = "修改单据成功！";
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                // The message is stored before the rollback, and sReturn is a ref parameter, so
                // the caller sees it even though the exception is rethrown.
                sReturn = e.Message;
                oCn.RollBack();
                throw e;
            }
        }

        /// <summary>
        /// 增加单据
        /// </summary>
        /// <param name="sReturn">返回提示信息</param>
        /// <returns></returns>
        public override bool AddBill(ref string sReturn)
        {
            try
            {
                // Both checks run before any transaction opens. On a duplicate bill number or an
                // existing HInterID the method returns false without changing sReturn, while the
                // checks themselves receive ClsPub.sExeReturnInfo by ref.
                if (IsExistBillNo(ref ClsPub.sExeReturnInfo, omodel.HBillNo, ClsPub.Enum_BillStatus.saved, omodel.HInterID))
                {
                    return false;
                }

                if (IsExistMainID(ref ClsPub.sExeReturnInfo, omodel.HInterID, ClsPub.Enum_BillStatus.saved))
                {
                    return false;
                }

                oCn.BeginTran();
                // The header is built as text: numeric fields are appended unquoted, text fields
                // go through SqlText inside quotes, HBillStatus is fixed to the saved status and
                // HRemark to an empty string. HYear and HPeriod are derived from HDate as in
                // ModifyBill, and a malformed HDate throws after BeginTran, so it is rolled back.
                string sql = "insert into Sc_SourceLineRepairBillMain(HYear,HPeriod,HBillType,HBillSubType,HInterID,HDate,HBillNo,HBillStatus,HRemark," +
                        "HEmpID,HDeptID,HSourceID,HProdOrgID,HMaterID,HWorkStationID,HProcess,HIPAddr,HMacAddr,HProdMac,HBarCode) values(" +
                         //主表相关属性赋值
                         int.Parse(omodel.HDate.Split(new char[] { '-' })[0]).ToString() + "," +
                         int.Parse(omodel.HDate.Split(new char[] { '-' })[1]).ToString() +
                         ",'" + BillType + "','" + HBillSubType + "'," + omodel.HInterID.ToString() + ",'" + SqlText(omodel.HDate) + "','" + SqlText(omodel.HBillNo) + "'," +
                         ((int)ClsPub.Enum_BillStatus.saved).ToString() +
                         ",''," +
                         omodel.HEmpID + "," + omodel.HDeptID + "," + omodel.HSourceID + "," + omodel.HProdOrgID + "," + omodel.HMaterID + "," +
                         omodel.HWorkStationID + "," + omodel.HProcess + ",'" + SqlText(omodel.HIPAddr) + "','" + SqlText(omodel.HMacAddr) + "','" + SqlText(omodel.HProdMac) + "','" +
                         SqlText(omodel.HBarCode) + "')";
                oCn.RunProc(sql);
                // Lines are written after the header in the same transaction, so a failing line
                // insert also removes the header.
                AddDetail();
                sReturn = "新增单据成功！";
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                oCn.RollBack();
                throw e;
            }
        }

        /// <summary>
        /// 写入子表：返修行与物料行
        /// </summary>
        private void AddDetail()
        {
            // Opens no transaction of its own and relies on the caller's, since AddBill and
            // ModifyBill both call it after BeginTran. Repair lines are inserted before material
            // lines, each in list order, and an empty list inserts nothing.
            string sql;
            foreach (ClsSc_SourceLineRepairBillSub omodelSub in DetailColl)
            {
                // HBillNo_bak takes the header's bill number from omodel for every line. HInterID
                // and HEntryID are taken from each line exactly as the caller set them, with no
                // renumbering here.
                sql = "insert into Sc_SourceLineRepairBillSub(HInterID,HEntryID,HBillNo_bak,HRemark," +
                    "HSourceInterID,HSourceEntryID,HSourceBillNo,HSourceBillType,HBadReasonID,HBadTypeID," +
                        "HBadResultID,HBadProcID,HRepairResult,HCreator,HCreateDate) values(" +
                        //子表相关属性赋值
                     omodelSub.HInterID.ToString() + "," + omodelSub.HEntryID.ToString() + ",'" + SqlText(omodel.HBillNo) + "','" + SqlText(omodelSub.HRemark) + "'," +
                     omodelSub.HSourceInterID.ToString() + "," + omodelSub.HSourceEntryID.ToString() + ",'" + SqlText(omodelSub.HSourceBillNo) + "','" + SqlText(omodelSub.HSourceBillType) + "'," +
                     omodelSub.HBadReasonID + "," + omodelSub.HBadTypeID + "," + 
                     omodelSub.HBadResultID + "," + omodelSub.HBadProcID + ",'" + SqlText(omodelSub.HRepairResult) + "','" + SqlText(omodelSub.HCreator) + 
                     "','" + SqlText(omodelSub.HCreateDate) + "')";

                oCn.RunProc(sql);

            }
            foreach (ClsSc_SourceLineRepairBillSub_Mater omodelSub in DetailMaterColl)
            {
                // Material lines follow the same pattern, again taking HBillNo_bak from the header
                // rather than from the line.
                sql = "insert into Sc_SourceLineRepairBillSub_Mater(HInterID,HEntryID,HBillNo_bak,HRemark," +
                    "HSourceInterID,HSourceEntryID,HSourceBillNo,HSourceBillType,HMaterID,HUnitID,HBarCode)" +
                        "values(" +
                        //子表相关属性赋值
                     omodelSub.HInterID.ToString() + "," + omodelSub.HEntryID.ToString() + ",'" + SqlText(omodel.HBillNo) + "','" + SqlText(omodelSub.HRemark) + "'," +
                     omodelSub.HSourceInterID.ToString() + "," + omodelSub.HSourceEntryID.ToString() + ",'" + SqlText(omodelSub.HSourceBillNo) + "','" + SqlText(omodelSub.HSourceBillType) + "'," +
                     omodelSub.HMaterID + "," + omodelSub.HUnitID + ",'" + SqlText(omodelSub.HBarCode) + "')";

                oCn.RunProc(sql);
            }
        }




        /// <summary>
        /// 显示单据
        /// </summary>
        /// <param name="lngBillKey">单据内码</param>
        /// <param name="sReturn">返回提示信息</param>
        /// <returns></returns>
        public override bool ShowBill(long lngBillKey, ref string sReturn)
        {

            try
            {
                // The key is sent as a parameter, and each query names its returned table with one
                // of the item keys set in the constructor.
                Dictionary<string, object> oKey = new Dictionary<string, object> { { "@HInterID", lngBillKey } };
                DataSet ds = oCn.RunProcReturn("Select * from Sc_SourceLineRepairBillMain Where HInterID=@HInterID", oKey, MvarItemKey, ref ClsPub.sExeReturnInfo);
                // A missing header returns false and leaves omodel and both line lists unchanged.
                if (ds.Tables[0].Rows.Count == 0)
                { sReturn = "单据未找到！"; return false; }

                DataRow oRow = ds.Tables[0].Rows[0];
                // Only these header columns are copied, so other omodel members keep whatever
                // values they held before. HDate is read as a string because AddBill and
                // ModifyBill split it on '-'.
                omodel.HInterID = ClsPub.isLong(oRow["HInterID"]);
                omodel.HDate = ClsPub.isStrNull(oRow["HDate"]);
                omodel.HBillNo = ClsPub.isStrNull(oRow["HBillNo"]);
                omodel.HEmpID = ClsPub.isLong(oRow["HEmpID"]);
                omodel.HDeptID = ClsPub.isLong(oRow["HDeptID"]);
                omodel.HSourceID = ClsPub.isLong(oRow["HSourceID"]);
                omodel.HProdOrgID = ClsPub.isLong(oRow["HProdOrgID"]);
                omodel.HMaterID = ClsPub.isLong(oRow["HMaterID"]);
                omodel.HWorkStationID = ClsPub.isLong(oRow["HWorkStationID"]);
                omodel.HProcess = ClsPub.isLong(oRow["HProcess"]);
                omodel.HIPAddr = ClsPub.isStrNull(oRow["HIPAddr"]);
                omodel.HMacAddr = ClsPub.isStrNull(oRow["HMacAddr"]);
                omodel.HProdMac = ClsPub.isStrNull(oRow["HProdMac"]);
                omodel.HBarCode = ClsPub.isStrNull(oRow["HBarCode"]);

                // Lines come back ordered by HEntryID, so DetailColl keeps entry order; clearing
                // it first makes a repeated call replace the lines instead of appending.
                ds = oCn.RunProcReturn("Select * from Sc_SourceLineRepairBillSub Where HInterID=@HInterID order by HEntryID", oKey, MvarItemKeySub, ref ClsPub.sExeReturnInfo);
                DetailColl.Clear();
                foreach (DataRow oSubRow in ds.Tables[0].Rows)
                {
                    ClsSc_SourceLineRepairBillSub omodelSub = new ClsSc_SourceLineRepairBillSub();
                    // ShowSub fills the columns shared with material lines, and the
                    // repair-specific columns follow.
                    ShowSub(omodelSub, oSubRow);
                    omodelSub.HBadReasonID = ClsPub.isLong(oSubRow["HBadReasonID"]);
                    omodelSub.HBadTypeID = ClsPub.isLong(oSubRow["HBadTypeID"]);
                    omodelSub.HBadResultID = ClsPub.isLong(oSubRow["HBadResultID"]);
                    omodelSub.HBadProcID = ClsPub.isLong(oSubRow["HBadProcID"]);
                    omodelSub.HRepairResult = ClsPub.isStrNull(oSubRow["HRepairResult"]);
                    omodelSub.HCreator = ClsPub.isStrNull(oSubRow["HCreator"]);
                    omodelSub.HCreateDate = ClsPub.isStrNull(oSubRow["HCreateDate"]);
                    DetailColl.Add(omodelSub);
                }

                // Material lines are loaded the same way into DetailMaterColl, ordered by HEntryID
                // and named by the second line-table key.
                ds = oCn.RunProcReturn("Select * from Sc_SourceLineRepairBillSub_Mater Where HInterID=@HInterID order by HEntryID", oKey, MvarItemKeySub2, ref ClsPub.sExeReturnInfo);
                DetailMaterColl.Clear();
                foreach (DataRow oSubRow in ds.Tables[0].Rows)
                {
                    ClsSc_SourceLineRepairBillSub_Mater omodelSub = new ClsSc_SourceLineRepairBillSub_Mater();
                    ShowSub(omodelSub, oSubRow);
                    omodelSub.HMaterID = ClsPub.isLong(oSubRow["HMaterID"]);
                    omodelSub.HUnitID = ClsPub.isLong(oSubRow["HUnitID"]);
                    omodelSub.HBarCode = ClsPub.isStrNull(oSubRow["HBarCode"]);
                    DetailMaterColl.Add(omodelSub);
                }
                sReturn = "显示单据成功！";
                return true;
            }
            catch (Exception e)
            {
                // sReturn is a ref parameter, so the caller receives the message even though the
                // exception is rethrown.
                sReturn = e.Message;
                throw e;
            }
        }


        /// <summary>
        /// 子表公共字段
        /// </summary>
        private static void ShowSub(ClsXt_BillSub_Model omodelSub, DataRow oSubRow)
        {
            // Takes the common base type so both line classes can use it. It copies only the
            // columns found in both line tables and leaves the rest to the caller.
            omodelSub.HInterID = ClsPub.isLong(oSubRow["HInterID"]);
            omodelSub.HEntryID = ClsPub.isLong(oSubRow["HEntryID"]);
            omodelSub.HRemark = ClsPub.isStrNull(oSubRow["HRemark"]);
            omodelSub.HSourceInterID = ClsPub.isLong(oSubRow["HSourceInterID"]);
            omodelSub.HSourceEntryID = ClsPub.isLong(oSubRow["HSourceEntryID"]);
            omodelSub.HSourceBillNo = ClsPub.isStrNull(oSubRow["HSourceBillNo"]);
            omodelSub.HSourceBillType = ClsPub.isStrNull(oSubRow["HSourceBillType"]);
        }
    }
}
