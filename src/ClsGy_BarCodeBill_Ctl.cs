/*
 * Writes barcode archive rows in the Gy_BarCodeBill table. It inserts and updates the record held
 * in oModel, checks for an active duplicate code, counts prints, voids, restores and deletes
 * barcodes, and checks print limits. All work runs through the one oCn connection. Most writing
 * methods open a transaction, commit on success, and on any exception roll back and rethrow, so a
 * true result means the statements completed. The void, restore and delete paths first ask a
 * stored procedure whether the action may go ahead, then change the rows and append System_log
 * rows. Id lists arrive as comma-separated text and barcode lists as '#'-separated text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SQLHelper;
using Model;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// 条码档案设置单表
    /// </summary>
    /// <param name="AddNew"> 添加 </param>
    ///	<param name="ModifyByID"> 修改 </param>
    /// <param name="HavParentCode"> 代码是否存在</param>
    public class ClsGy_BarCodeBill_Ctl : DBUtility.ClsGy_Base_Ctl
    {

        /// <summary>
        /// Shared by every method of the instance; each transaction is begun and ended on this one
        /// object.
        /// </summary>
        SQLHelper.ClsCN oCn = new ClsCN();//数据库新建类
        /// <summary>
        /// Holds the values AddNew and ModifyByID write, so callers fill it before calling them;
        /// HavParentCode also stores a matching row's HItemID here.
        /// </summary>
        public Model.ClsGy_BarCodeBill_WMS_Model oModel = new Model.ClsGy_BarCodeBill_WMS_Model();
        public string HOldNumber;
        public const string ModRightName = "Gy_BarCodeBillList";
        public const string ModRightNameEdit = "Gy_BarCodeBillList_Edit";
        public const string ModRightNameDelete = "Gy_BarCodeBillList_Delete";
        public const string ModRightNamePrint = "Gy_BarCodeBillList_Print";
        public ClsGy_BarCodeBill_Ctl()
        {
            // Table name used by AddNew, ModifyByID and HavParentCode; the other statements name
            // Gy_BarCodeBill directly, which is the same value set here.
            MvarItemKey = "Gy_BarCodeBill";
            MvarReportTitle = "条码档案设置";
            oModel = new ClsGy_BarCodeBill_WMS_Model();
        }

        //SQL字符串转义
        private static string SqlText(string sValue)
        {
            // Doubles each single quote so the value stays inside one SQL string literal, e.g.
            // O'Brien becomes O''Brien; null becomes an empty string.
            return sValue == null ? "" : sValue.Replace("'", "''");
        }

        //ID列表（逗号分隔）规范为整数列表
        private static string SqlIdList(string sIDs)
        {
            // Each comma-separated item is trimmed, parsed as a long and written back, so " 12,
            // 007" becomes "12,7". An empty or null list, an empty item as in "1,,2", a non-number
            // or a value beyond the long range throws before the caller's statement runs, and
            // callers inside a transaction then roll back.
            string[] sArr = (sIDs ?? "").Split(',');
            for (int k = 0; k < sArr.Length; k++)
            {
                sArr[k] = long.Parse(sArr[k].Trim()).ToString();
            }
            return string.Join(",", sArr);
        }

        //条码档案字段参数，条码即代码(HNumber)
        private Dictionary<string, object> ModelParams()
        {
            // A new dictionary is built on each call, so ModifyByID can add @HItemID without
            // affecting AddNew. @HBarCode feeds both HNumber and HBarCode, which makes the barcode
            // the record's code.
            return new Dictionary<string, object> {
                { "@HBarCode", oModel.HBarCode }, { "@HBarCodeType", oModel.HBarCodeType }, { "@HBatchNo", oModel.HBatchNo },
                { "@HMaterID", oModel.HMaterID }, { "@HUnitID", oModel.HUnitID }, { "@HQty", oModel.HQty }, { "@HSupID", oModel.HSupID },
                { "@HGroupID", oModel.HGroupID }, { "@HRemark", oModel.HRemark }, { "@HSourceBillNo", oModel.HSourceBillNo },
                { "@HSourceBillType", oModel.HSourceBillType }, { "@HSourceInterID", oModel.HSourceInterID },
                { "@HSourceEntryID", oModel.HSourceEntryID }, { "@HMTONo", oModel.HMTONo } };
        }

        //增加记录
        public override bool AddNew()
        {
            try
            {
                oCn.BeginTran();
                // New rows always start active with HStopflag 0, and HNumber takes the barcode
                // value through the repeated @HBarCode.
                oCn.RunProc("Insert into " + MvarItemKey + " (HNumber,HBarCode,HBarCodeType,HBatchNo,HMaterID,HUnitID,HQty,HSupID,HGroupID,HRemark," +
                    "HSourceBillNo,HSourceBillType,HSourceInterID,HSourceEntryID,HMTONo,HStopflag) values(@HBarCode,@HBarCode,@HBarCodeType,@HBatchNo," +
                    "@HMaterID,@HUnitID,@HQty,@HSupID,@HGroupID,@HRemark,@HSourceBillNo,@HSourceBillType,@HSourceInterID,@HSourceEntryID,@HMTONo,0)",
                    ModelParams(), ref ClsPub.sExeReturnInfo);

                // 提交事务
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚

                // The rollback runs before the rethrow, so a failed insert leaves no partial row
                // and the caller gets the exception rather than false.
                throw e;
            }
        }//修改记录

        public override bool ModifyByID(long sItemID)
        {
            try
            {
                oCn.BeginTran();
                Dictionary<string, object> oParams = ModelParams();
                // The key is added only to this call's parameter set. The update rewrites HNumber
                // from the barcode as well, which keeps both columns equal after an edit.
                oParams.Add("@HItemID", sItemID);
                oCn.RunProc("Update " + MvarItemKey + " set HNumber=@HBarCode,HBarCode=@HBarCode,HBarCodeType=@HBarCodeType,HBatchNo=@HBatchNo," +
                    "HMaterID=@HMaterID,HUnitID=@HUnitID,HQty=@HQty,HSupID=@HSupID,HGroupID=@HGroupID,HRemark=@HRemark,HSourceBillNo=@HSourceBillNo," +
                    "HSourceBillType=@HSourceBillType,HSourceInterID=@HSourceInterID,HSourceEntryID=@HSourceEntryID,HMTONo=@HMTONo where HItemID=@HItemID",
                    oParams, ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

        public override bool HavParentCode(string sCode, long sItemID)
        {

            try
            {
                // Looks for an active row (HStopflag 0) with the same code but a different
                // HItemID. Passing the edited record's own id stops it from matching itself.
                DataSet ds = oCn.RunProcReturn("Select * from " + this.MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), this.MvarItemKey, ref ClsPub.sExeReturnInfo);
                if (ds.Tables[0].Rows.Count == 0) return false;
                else
                {
                    // On a match, the first row's HItemID is copied into oModel as a side effect,
                    // which overwrites any id the caller had placed there.
                    oModel.HItemID = Convert.ToInt64(ds.Tables[0].Rows[0]["HItemID"]);
                    return true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 打印次数
        /// </summary>
        /// <param name="sBarCode"></param>
        /// <returns></returns>
        public bool Set_PrintQty(string sBarCode)
        {
            try
            {
                oCn.BeginTran();
                // isnull treats a never-printed row as 0, so the first print stores 1. Every row
                // carrying this barcode is incremented.
                string sSQL = "update Gy_BarCodeBill set HPrintQty=isnull(HPrintQty,0)+1 where HBarCode='"+SqlText(sBarCode)+"'";
                oCn.RunProc(sSQL,ref ClsPub.sExeReturnInfo);
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }

        }

        public bool Set_EPrintQty(string sBarCode)
        {
            try
            {
                oCn.BeginTran();
                // The increment is done by the stored procedure, run inside this method's
                // transaction so a failure rolls it back.
                string sSQL = "exec h_p_Gy_BarCodePrintQty_Update '" + SqlText(sBarCode) + "'";
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }

        }

        public bool Set_BPrintQty(string sBarCode,ref string sReturn)
        {
            try
            {
                // No transaction here. The first row of the procedure's result decides the
                // outcome: true with a message when column 0 is "1" or no row comes back, and
                // false with "正常！" otherwise.
                string sSQL = "exec h_p_Gy_BarCodeBPrintQty '" + SqlText(sBarCode) + "'";
                DataSet ds = oCn.RunProcReturn(sSQL,"h_p_Gy_BarCodeBPrintQty", ref ClsPub.sExeReturnInfo);
                // A missing or empty result takes the same true path as a flagged row, with a
                // fixed message.
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    sReturn = "null未知错误";
                    return true;
                }

                if (ClsPub.isStrNull(ds.Tables[0].Rows[0][0]) == "1")
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    // Column 1 of the first row carries the message passed back to the caller.
                    sReturn = ClsPub.isStrNull(ds.Tables[0].Rows[0][1]);
                    return true;
                }
                // Each return path closes and disposes the connection itself.
                oCn.CnClose();
                oCn.CnDispose();
                sReturn = "正常！";
                return false;
            }
            catch (Exception e)
            {
                // Because sReturn is passed by ref, the caller keeps the exception message even
                // though the exception is rethrown.
                sReturn = e.Message;
                throw e;
            }

        }

        /// <summary>
        /// 作废多行
        /// </summary>
        /// <param name="sSQL"></param>
        /// <returns></returns>
        public bool DeleteByMul(string[] sSQL,ref string sReturn)
        {
            try
            {
                // All statements run in array order in one transaction, so if any one fails the
                // earlier ones are rolled back too. An empty array commits nothing and returns
                // true.
                oCn.BeginTran();
                for (int k = 0; k < sSQL.Length; k++)
                {
                    oCn.RunProc(sSQL[k], ref ClsPub.sExeReturnInfo);
                }
                // Only the info left by the last statement reaches the caller.
                sReturn = ClsPub.sExeReturnInfo;
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

        /// <summary>
        /// 作废单行
        /// </summary>
        /// <param name="sHItemID"></param>
        /// <param name="sHBarCode"></param>
        /// <param name="sHDeleteMan"></param>
        /// <returns></returns>
        public bool Cancelltion(string sHItemID,string sHBarCode, string sHDeleteMan)
        {
            try
            {
                oCn.BeginTran();
                // The barcodes are used only for the log rows. Which records are voided depends
                // solely on the id list, and the two lists are not matched against each other.
                string[] sHBarCodeArr = sHBarCode.Split('#');
                string sSQL;
                // Voiding keeps the row but sets HStopflag 1, which hides it from active-only
                // queries such as HavParentCode, and records the user and the server time.
                sSQL = "update Gy_BarCodeBill set HStopflag=1,HDeleteMan='" + SqlText(sHDeleteMan) + "',HDeleteDate=getdate() where HItemID in (" + SqlIdList(sHItemID) + ")";
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);
                for (int k = 0; k <= sHBarCodeArr.Length - 1; k++)
                {
                    // One log row is written per barcode, e.g. "A1#B2" writes two. The user,
                    // workstation and address come from ClsPub.
                    sSQL = "Insert into System_log (GeginDate, userid, "
                        + "WorkstationName, WorkList, SystemName, NetuserName, State) SELECT GETDATE(),"
                        + "'" + ClsPub.CurUserName + "','" + ClsPub.ComputerName + "','作废条码：" + SqlText(sHBarCodeArr[k]) + "','WMS系统-条码档案列表模块',"
                        + "'" + ClsPub.IPAddress + "','作废' ";
                    oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);
                }

                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

        public bool UnCancelltion(string sHItemID, string sHBarCode, string sSourceQtyCtl, ref string sReturn)
        {
            try
            {
                oCn.BeginTran();
                string[] sHBarCodeArr = sHBarCode.Split('#');
                string sSQL;

                // The pre-check gets the raw id text and sSourceQtyCtl. Column 0 of its first row
                // is "1" when the restore must stop, and its HRemark column then holds the reason.
                sSQL = "exec h_p_Gy_BarCodeBill_UnCancelltion '" + SqlText(sHItemID) + "','" + SqlText(sSourceQtyCtl) + "'";
                DataSet ds = oCn.RunProcReturn(sSQL, "h_p_Gy_BarCodeBill_UnCancelltion", ref ClsPub.sExeReturnInfo);
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    // These early returns skip both Commit and RollBack and only close and dispose
                    // the connection.
                    sReturn = "反作废条码前判断发生错误！";
                    return false;
                }

                if (ClsPub.isStrNull(ds.Tables[0].Rows[0][0]) == "1")
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    sReturn = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HRemark"]);
                    return false;
                }

                // Restoring clears the void marks: the row is active again, the delete user is
                // emptied and the delete date is set to NULL.
                sSQL = "update Gy_BarCodeBill set HStopflag=0,HDeleteMan='',HDeleteDate=null where HItemID in (" + SqlIdList(sHItemID) + ")";
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);

                for (int k = 0; k <= sHBarCodeArr.Length - 1; k++)
                {
                    sSQL = "Insert into System_log (GeginDate, userid, "
                        + "WorkstationName, WorkList, SystemName, NetuserName, State) SELECT GETDATE(),"
                        + "'" + ClsPub.CurUserName + "','" + ClsPub.ComputerName + "','反作废条码：" + SqlText(sHBarCodeArr[k]) + "','WMS系统-条码档案列表模块',"
                        + "'" + ClsPub.IPAddress + "','反作废' ";
                    oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);
                }

                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

        /// <summary>
        /// 删除条码
        /// </summary>
        /// <param name="sHItemID"></param>
        /// <param name="sHBarCode"></param>
        /// <returns></returns>
        public bool DeleteBill(long sHItemID, string sHBarCode, ref string sReturn)
        {
            try
            {
                oCn.BeginTran();

                // The pre-check receives the numeric id and the escaped barcode. A "1" in column 0
                // blocks the delete, with the reason taken from HRemark.
                string sSQL = "exec h_p_Gy_BarCodeBill_Delete_Before " + sHItemID.ToString() + ",'" + SqlText(sHBarCode) + "'";
                DataSet ds = oCn.RunProcReturn(sSQL, "h_p_Gy_BarCodeBill_Delete_Before", ref ClsPub.sExeReturnInfo);
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    sReturn = "删除条码前判断发生错误！";
                    return false;
                }

                if (ClsPub.isStrNull(ds.Tables[0].Rows[0][0]) == "1")
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    sReturn = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HRemark"]);
                    return false;
                }

                // Unlike voiding, this removes the row. It runs inside the transaction, so a
                // failed log insert below undoes it.
                sSQL = "Delete from Gy_BarCodeBill where HItemID = " + sHItemID.ToString();
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);

                // A single log row records the deleted barcode.
                sSQL = "Insert into System_log (GeginDate, userid, "
                        + "WorkstationName, WorkList, SystemName, NetuserName, State) SELECT GETDATE(),"
                        + "'" + ClsPub.CurUserName + "','" + ClsPub.ComputerName + "','删除条码：" + SqlText(sHBarCode) + "','WMS系统-条码档案列表模块',"
                        + "'" + ClsPub.IPAddress + "','删除' ";
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);

                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

        public bool MulDeleteBill(string sHItemID, string sHBarCode, ref string sReturn)
        {
            try
            {
                oCn.BeginTran();

                string[] sHBarCodeArr = sHBarCode.Split('#');

                // The whole id list and the whole '#'-joined barcode text go to the pre-check in
                // one call. A "1" returns before any row is deleted, so one block stops the entire
                // batch.
                string sSQL = "exec h_p_Gy_BarCodeBill_MulDelete_Before '" + SqlText(sHItemID) + "','" + SqlText(sHBarCode) + "'";
                DataSet ds = oCn.RunProcReturn(sSQL, "h_p_Gy_BarCodeBill_MulDelete_Before", ref ClsPub.sExeReturnInfo);
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    sReturn = "批量删除条码前判断发生错误！";
                    return false;
                }

                if (ClsPub.isStrNull(ds.Tables[0].Rows[0][0]) == "1")
                {
                    oCn.CnClose();
                    oCn.CnDispose();
                    sReturn = ClsPub.isStrNull(ds.Tables[0].Rows[0]["HRemark"]);
                    return false;
                }

                // Ids are normalized before they are placed in the IN list, so a bad id throws
                // here and the batch rolls back.
                sSQL = "Delete from Gy_BarCodeBill where HItemID in (" + SqlIdList(sHItemID) + ")";
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);

                for (int k = 0; k <= sHBarCodeArr.Length - 1; k++)
                {
                    sSQL = "Insert into System_log (GeginDate, userid, "
                        + "WorkstationName, WorkList, SystemName, NetuserName, State) SELECT GETDATE(),"
                        + "'" + ClsPub.CurUserName + "','" + ClsPub.ComputerName + "','批量删除条码：" + SqlText(sHBarCodeArr[k]) + "','WMS系统-条码档案列表模块',"
                        + "'" + ClsPub.IPAddress + "','批量删除' ";
                    oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);
                }

                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

        public bool Set_CheckPrintQty_SD(long HInterID, long PrintQty, ref string sReturn)
        {
            DataSet ds; 
            string sBarCodes = "";
            // FOR XML PATH('') joins the matching barcodes as ",A1,B2", and STUFF drops the first
            // character to give "A1,B2" in one cell. The test is >=, so PrintQty 1 flags any
            // barcode printed once. No transaction is used.
            string sSQL = "select stuff((select ','+HBarCode from Gy_BarCodeBill with(nolock) where HPrintQty >=" + PrintQty.ToString() + " and HBarCodeType = '唯一条码' and HInterID = " + HInterID + " for xml path('')),1,1,'')";
            ds = oCn.RunProcReturn(sSQL, "Gy_BarCodeBill");
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                sReturn = "正常！";
                return false;
            }
            else
            {
                sBarCodes = ClsPub.isStrNull(ds.Tables[0].Rows[0][0]);
                // An empty string here is read as nothing over the limit. Otherwise true is
                // returned, with the joined barcodes in sReturn.
                if (sBarCodes == "")
                {
                    sReturn = "正常！";
                    return false;
                }
                else
                {
                    sReturn = "条码编号：" + sBarCodes + "，已打印" + PrintQty.ToString() + " 次，不允许再次预览打印！";
                    return true;
                }
            }
        }

        public bool Set_CheckPrintQty(string sBarCodeItemID, long PrintQty, ref string sReturn)
        {
            DataSet ds;
            string sBarCodes = "";
            // Same check as Set_CheckPrintQty_SD but limited to the given item ids. The id text is
            // normalized first, so an empty list throws before the query runs.
            string sSQL = "select stuff((select ','+HBarCode from Gy_BarCodeBill with(nolock) where HPrintQty >=" + PrintQty.ToString() + " and HBarCodeType = '唯一条码' and HItemID in (" + SqlIdList(sBarCodeItemID) + ") for xml path('')),1,1,'')";
            ds = oCn.RunProcReturn(sSQL, "Gy_BarCodeBill");
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                sReturn = "正常！";
                return false;
            }
            else
            {
                sBarCodes = ClsPub.isStrNull(ds.Tables[0].Rows[0][0]);
                if (sBarCodes == "")
                {
                    sReturn = "正常！";
                    return false;
                }
                else
                {
                    sReturn = "条码编号：" + sBarCodes + "，已打印" + PrintQty.ToString() + " 次，不允许再次预览打印！";
                    return true;
                }
            }
        }

        public bool Set_UpdatePrintQty_SD(long HInterID)
        {
            try
            {
                oCn.BeginTran();
                // Adds one print to every barcode row sharing this HInterID, treating a null count
                // as 0.
                string sSQL = "update Gy_BarCodeBill set HPrintQty=isnull(HPrintQty,0)+1 where HInterID = " + HInterID.ToString();
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

        public bool Set_UpdatePrintQty(string sBarCodeItemID)
        {
            try
            {
                oCn.BeginTran();
                // Adds one print to each listed item id, the same ids that Set_CheckPrintQty
                // tests.
                string sSQL = "update Gy_BarCodeBill set HPrintQty=isnull(HPrintQty,0)+1 where HItemID in (" + SqlIdList(sBarCodeItemID) + ")";
                oCn.RunProc(sSQL, ref ClsPub.sExeReturnInfo);
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                oCn.RollBack();//事务回滚
                throw e;
            }
        }

    }
}
