using System;
using DAL;
using Pub_Class;

namespace Example
{
    /// <summary>
    /// Does the calling program's part: logs a user in, keeps a staff record and a barcode, counts a
    /// print and looks the barcode up. The database (example.db) is made from sql/schema.sql on the
    /// first run and kept, so a second run finds what the first one added.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            ClsPub.CurUserName = "admin";
            string sStaffNumber = args.Length > 0 ? args[0] : "E001";
            string sBarCode = args.Length > 1 ? args[1] : "BC0001";

            ClsGy_Staff_Ctl oStaff = new ClsGy_Staff_Ctl();
            if (oStaff.HavParentCode(sStaffNumber, 0))
            {
                Console.WriteLine("staff " + sStaffNumber + ": code already in use by HItemID " + oStaff.oModel.HItemID);
            }
            else
            {
                oStaff.oModel.HNumber = sStaffNumber;
                oStaff.oModel.HName = "Staff " + sStaffNumber;
                oStaff.oModel.HEndFlag = true;
                oStaff.AddNew();
                oStaff.HavParentCode(sStaffNumber, 0);
                Console.WriteLine("staff " + sStaffNumber + ": added as HItemID " + oStaff.oModel.HItemID);
            }

            ClsGy_BarCodeBill_Ctl oBarCode = new ClsGy_BarCodeBill_Ctl();
            ClsGy_BarCodeBill_View oView = new ClsGy_BarCodeBill_View();
            if (!oView.GetInfoByNumber(sBarCode))
            {
                oBarCode.oModel.HBarCode = sBarCode;
                oBarCode.oModel.HBarCodeType = "唯一条码";
                oBarCode.oModel.HBatchNo = "B1";
                oBarCode.oModel.HQty = 12.5;
                oBarCode.AddNew();
                oView.GetInfoByNumber(sBarCode);
                Console.WriteLine("barcode " + sBarCode + ": added as HItemID " + oView.omodel.HItemID);
            }

            oBarCode.Set_PrintQty(sBarCode);
            string sReturn = "";
            bool bBlocked = oBarCode.Set_CheckPrintQty(oView.omodel.HItemID.ToString(), 2, ref sReturn);
            Console.WriteLine("barcode " + sBarCode + ": printed; reprint blocked at 2 prints: " + bBlocked + " (" + sReturn + ")");

            oView.GetInfoByNumber_View(sBarCode);
            Console.WriteLine("barcode " + sBarCode + ": type " + oView.omodel_View.HBarCodeType + ", batch " + oView.omodel_View.HBatchNo
                + ", qty " + oView.omodel_View.HQty + ", status " + oView.omodel_View.HBarCodeStatus);
        }
    }
}
