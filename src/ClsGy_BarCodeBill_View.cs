/*
 * Loads one barcode record into public model fields for callers to read. GetInfoByID and
 * GetInfoByNumber query the Gy_BarCodeBill table and pass the result to GetInfo, which fills
 * omodel. GetInfoByNumber_View and GetInfoForReportByNumber_View query two database views and pass
 * the result to GetInfo_View, which fills omodel_View with the stored fields plus related names.
 * Each lookup returns false when no row matches and otherwise copies only the first row.
 */
using System;
using System.Data;
using SQLHelper;
using Model;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// 条码档案设置信息的读取类
    /// </summary>
    /// <param name="GetInfoByID">按ID取信息（主ID）</param>
    /// <param name="GetInfoByNumber">按编码取信息（代码）</param>
    /// <param name="GetInfoByNumber_View"></param>
    /// <param name="GetInfoForReportByNumber_View"></param>
    /// <param name="GetInfo">通过查询结果取信息</param>
	public class ClsGy_BarCodeBill_View:DBUtility.ClsGy_Base_View
	{

        /// <summary>
        /// Connection used by every lookup in this class.
        /// </summary>
        public SQLHelper.ClsCN oCn = new ClsCN();//数据库新建类

        //声明读取所用Model层Model
        public Model.ClsGy_BarCodeBill_WMS_Model omodel = new Model.ClsGy_BarCodeBill_WMS_Model();
        /// <summary>
        /// omodel is filled by GetInfo and this one by GetInfo_View. Each fill replaces the object,
        /// so a reference a caller took earlier keeps the old values.
        /// </summary>
        public Model.ClsGy_BarCodeBill_WMS_Model_View omodel_View = new Model.ClsGy_BarCodeBill_WMS_Model_View();

        public ClsGy_BarCodeBill_View()
        {
            MvarReportTitle = "条码档案设置";
            this.MvarItemKey = "Gy_BarCodeBill";
            // List query that shows only active rows (HStopflag 0) in HItemID order, with display
            // captions on the code and name columns.
            this.SQLName = "Select HItemID,HNumber 条码档案代码,HName 条码档案 from Gy_BarCodeBill where HStopflag=0 Order by HItemID ";
        }

        //SQL字符串转义
        private static string SqlText(string sValue)
        {
            return sValue == null ? "" : sValue.Replace("'", "''");
        }

        //释放内存
        public void Dispose()
        {
            // Only suppresses finalization; the oCn connection is left as it is.
            GC.SuppressFinalize(this);
        }
        //按ID取信息
        public override bool GetInfoByID(Int64 sItemID)  //sItemID是主键
        {
            DataSet p_DataSet;
            try
            {
                // An id with no row returns false before GetInfo runs, so omodel keeps its
                // previous contents.
                p_DataSet = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HItemID='" + sItemID + "'", MvarItemKey, ref ClsPub.sExeReturnInfo);
                // p_DataSet表没有数据
                if (p_DataSet.Tables[0].Rows.Count == 0)
                {
                    return false;
                }
                return GetInfo(p_DataSet);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //按代码取信息
        public override bool GetInfoByNumber(System.String sNumber)
        {
            DataSet p_DataSet;
            try
            {
                // Matches HBarCode rather than HNumber; records saved through
                // ClsGy_BarCodeBill_Ctl keep both equal. Voided rows are not filtered out here.
                p_DataSet = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HBarCode='" + SqlText(sNumber) + "'", MvarItemKey, ref ClsPub.sExeReturnInfo);
                // p_DataSet表没有数据
                if (p_DataSet.Tables[0].Rows.Count == 0)
                {
                    return false;
                }
                return GetInfo(p_DataSet);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //通过查询结果取信息
        public override bool GetInfo(DataSet Ds)
        {
            try
            {
                // A fresh model is created on each call, so no field from an earlier record
                // survives into this one.
                omodel = new ClsGy_BarCodeBill_WMS_Model();

                // Only row 0 is read, so if a barcode matched several rows the first one returned
                // wins.
                omodel.HItemID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HItemID"]);
                omodel.HBarCode = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HBarCode"]);
                omodel.HBarCodeType = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HBarCodeType"]);
                omodel.HBatchNo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HBatchNo"]);
                omodel.HMaterID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HMaterID"]);
                omodel.HUnitID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HUnitID"]);
                omodel.HQty = ClsPub.isDoule(Ds.Tables[0].Rows[0]["HQty"]);
                omodel.HSupID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSupID"]);
                omodel.HGroupID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HGroupID"]);
                omodel.HRemark = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HRemark"]);
                omodel.HSourceBillNo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HSourceBillNo"]);
                omodel.HSourceBillType = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HSourceBillType"]);
                omodel.HSourceInterID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSourceInterID"]);
                omodel.HSourceEntryID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSourceEntryID"]);
                omodel.HMTONo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HMTONo"]);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public bool GetInfoByNumber_View(System.String sNumber)
        {
            DataSet p_DataSet;
            try
            {
                // The view supplies the joined names that GetInfo_View reads, and HBarCode is
                // matched against the quote-escaped text.
                p_DataSet = oCn.RunProcReturn("Select * from h_v_Gy_BarCodeBill " + "Where HBarCode='" + SqlText(sNumber) + "'", "h_v_Gy_BarCodeBill", ref ClsPub.sExeReturnInfo);
                // p_DataSet表没有数据
                if (p_DataSet.Tables[0].Rows.Count == 0)
                {
                    return false;
                }
                return GetInfo_View(p_DataSet);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public bool GetInfoForReportByNumber_View(System.String sNumber)
        {
            DataSet p_DataSet;
            try
            {
                // The report view goes through the same GetInfo_View, so it must expose every
                // column that method reads.
                p_DataSet = oCn.RunProcReturn("Select * from h_v_Gy_BarCodeBillForReport " + "Where HBarCode='" + SqlText(sNumber) + "'", "h_v_Gy_BarCodeBillForReport", ref ClsPub.sExeReturnInfo);
                // p_DataSet表没有数据
                if (p_DataSet.Tables[0].Rows.Count == 0)
                {
                    return false;
                }
                return GetInfo_View(p_DataSet);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public bool GetInfo_View(DataSet Ds)
        {
            try
            {
                // Replaced on every call, in the same way GetInfo replaces omodel.
                omodel_View = new ClsGy_BarCodeBill_WMS_Model_View();

                // Every named column must exist in the view's result. Otherwise the DataRow
                // indexer throws ArgumentException and the lookup fails with that exception.
                omodel_View.HItemID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HItemID"]);
                omodel_View.HBarCode = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HBarCode"]);
                omodel_View.HBarCodeType = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HBarCodeType"]);
                omodel_View.HBatchNo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HBatchNo"]);
                omodel_View.HMaterID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HMaterID"]);
                omodel_View.HMaterNumber = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HMaterNumber"]);
                omodel_View.HMaterName = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HMaterName"]);
                omodel_View.HMaterModel = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HMaterModel"]);
                omodel_View.HUnitID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HUnitID"]);
                omodel_View.HUnitName = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HUnitName"]);
                omodel_View.HQty = ClsPub.isDoule(Ds.Tables[0].Rows[0]["HQty"]);
                omodel_View.HinitQty = ClsPub.isDoule(Ds.Tables[0].Rows[0]["HinitQty"]);
                omodel_View.HSupID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSupID"]);
                omodel_View.HSupName = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HSupName"]);
                omodel_View.HGroupID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HGroupID"]);
                omodel_View.HGroupName = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HGroupName"]);
                omodel_View.HDeptID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HDeptID"]);
                omodel_View.HDeptName = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HDeptName"]);
                omodel_View.HRemark = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HRemark"]);
                omodel_View.HSourceBillNo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HSourceBillNo"]);
                omodel_View.HBarCodeStatus = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HBarCodeStatus"]);
                omodel_View.HSourceBillType = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HSourceBillType"]);
                omodel_View.HSourceInterID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSourceInterID"]);
                omodel_View.HSourceEntryID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSourceEntryID"]);
                omodel_View.HWHID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HWhID"]);
                omodel_View.HWHName = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HWhName"]);
                omodel_View.HDate = ClsPub.isDate(Ds.Tables[0].Rows[0]["HDate"]);
                omodel_View.HInstructID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HInstructID"]);
                omodel_View.HInstructNo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HInstructNo"]);
                omodel_View.HSeOrderBillID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSeOrderBillID"]);
                omodel_View.HSeOrderBillNo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HSeOrderBillNo"]);
                omodel_View.HAuxPropID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HAuxPropID"]);
                omodel_View.HAuxPropName = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HAuxPropName"]);
                omodel_View.HMTONo = ClsPub.isStrNull(Ds.Tables[0].Rows[0]["HMTONo"]);
                omodel_View.HSTOCKORGID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HSTOCKORGID"]);
                omodel_View.HOWNERID = ClsPub.isLong(Ds.Tables[0].Rows[0]["HOWNERID"]);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
	 }
}
