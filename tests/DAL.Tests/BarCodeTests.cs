/*
 * Tests the barcode DAL classes ClsGy_BarCodeBill_Ctl and ClsGy_BarCodeBill_View by calling their
 * methods and then checking Gy_BarCodeBill and System_log with direct SQL through the inherited
 * Value, Exec and Rows helpers. Each test first creates its barcodes with AddBarCode, which saves
 * a bill through AddNew and then sets HInterID by a plain update. PrintQty and LogRows then read
 * print counts and log rows so the assertions do not depend on the DAL's own readers. The
 * multi-item calls are given item ids joined by commas and barcodes joined by '#'.
 */
using System.Data;
using NUnit.Framework;
using Pub_Class;

namespace DAL.Tests
{
    /// <summary>
    /// Barcodes: add, look up, print, void and delete.
    /// </summary>
    public class BarCodeTests : DbTest
    {
        /// <summary>
        /// Saves a barcode with material 1, unit 1, quantity 2.5 and a batch number that contains a
        /// quote, so the DAL's SQL must keep the quote intact. It reads the new HItemID back by
        /// barcode text, so barcodes must be unique within a test, and it writes lInterID straight
        /// to the row because the _SD calls select rows by that value.
        /// </summary>
        private static long AddBarCode(string sBarCode, long lInterID)
        {
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            oCtl.oModel.HBarCode = sBarCode;
            oCtl.oModel.HBarCodeType = "唯一条码";
            oCtl.oModel.HBatchNo = "B'1";
            oCtl.oModel.HMaterID = 1;
            oCtl.oModel.HUnitID = 1;
            oCtl.oModel.HQty = 2.5;
            oCtl.oModel.HSourceBillNo = "SO-1";
            Assert.IsTrue(oCtl.AddNew());
            long lItemID = ClsPub.isLong(Value("select HItemID from Gy_BarCodeBill where HBarCode='" + sBarCode + "'"));
            Exec("update Gy_BarCodeBill set HInterID=" + lInterID + " where HItemID=" + lItemID);
            return lItemID;
        }

        private static long PrintQty(long lItemID)
        {
            return ClsPub.isLong(Value("select HPrintQty from Gy_BarCodeBill where HItemID=" + lItemID));
        }

        /// <summary>
        /// Counts only log rows written under the user id tester with the given State, so log rows
        /// from any other user are not counted.
        /// </summary>
        private static long LogRows(string sState)
        {
            return ClsPub.isLong(Value("select count(*) from System_log where State='" + sState + "' and userid='tester'"));
        }

        [Test]
        public void AddsModifiesAndFindsCodeClash()
        {
            long lItemID = AddBarCode("BC1", 0);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            oCtl.oModel.HBarCode = "BC1";
            oCtl.oModel.HQty = 7;
            oCtl.oModel.HRemark = "changed";
            Assert.IsTrue(oCtl.ModifyByID(lItemID));
            Assert.AreEqual(7, ClsPub.isDoule(Value("select HQty from Gy_BarCodeBill where HItemID=" + lItemID)));
            // HavParentCode finds BC1 when no item is excluded and leaves the match's id in
            // oModel.HItemID. When BC1's own id is passed as the second argument it reports no
            // clash.
            Assert.IsTrue(oCtl.HavParentCode("BC1", 0));
            Assert.AreEqual(lItemID, oCtl.oModel.HItemID);
            Assert.IsFalse(oCtl.HavParentCode("BC1", lItemID));
        }

        [Test]
        public void LooksUpByIdBarCodeAndViews()
        {
            // Material 1 and unit 1 match the HMaterID and HUnitID that AddBarCode sets, so the
            // view lookups below can return the material name, model and unit name.
            Exec("insert into Gy_Material(HItemID,HNumber,HName,HModel) values(1,'M1','Bolt','M6')");
            Exec("insert into Gy_Unit(HItemID,HNumber,HName) values(1,'U1','pcs')");
            long lItemID = AddBarCode("BC1", 0);
            ClsGy_BarCodeBill_View oView = new ClsGy_BarCodeBill_View();

            Assert.IsTrue(oView.GetInfoByID(lItemID));
            Assert.AreEqual("BC1", oView.omodel.HBarCode);
            Assert.IsTrue(oView.GetInfoByNumber("BC1"));
            Assert.AreEqual("B'1", oView.omodel.HBatchNo);
            Assert.AreEqual(2.5, oView.omodel.HQty);
            Assert.IsFalse(oView.GetInfoByNumber("none"));

            Assert.IsTrue(oView.GetInfoByNumber_View("BC1"));
            Assert.AreEqual("Bolt", oView.omodel_View.HMaterName);
            Assert.AreEqual("pcs", oView.omodel_View.HUnitName);
            // Clears the view model so that the report lookup's assertions can pass only if
            // GetInfoForReportByNumber_View fills it again, and not from the previous lookup.
            oView.omodel_View = null;
            Assert.IsTrue(oView.GetInfoForReportByNumber_View("BC1"));
            Assert.AreEqual("M6", oView.omodel_View.HMaterModel);
            Assert.AreEqual("SO-1", oView.omodel_View.HSourceBillNo);
        }

        [Test]
        public void CountsPrints()
        {
            long lOne = AddBarCode("BC1", 5), lTwo = AddBarCode("BC2", 5), lOther = AddBarCode("BC3", 6);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            Assert.IsTrue(oCtl.Set_PrintQty("BC1"));
            Assert.IsTrue(oCtl.Set_EPrintQty("BC1"));
            Assert.IsTrue(oCtl.Set_UpdatePrintQty(lTwo + "," + lOther));
            Assert.IsTrue(oCtl.Set_UpdatePrintQty_SD(5));
            // Traced counts: BC1 gets one from Set_PrintQty and one from Set_EPrintQty, BC2 and
            // BC3 get one each from Set_UpdatePrintQty, and Set_UpdatePrintQty_SD(5) adds one to
            // BC1 and BC2, whose HInterID is 5. That gives 3, 2 and 1, and BC3 stays at 1 because
            // its HInterID is 6.
            Assert.AreEqual(new long[] { 3, 2, 1 }, new[] { PrintQty(lOne), PrintQty(lTwo), PrintQty(lOther) });
        }

        [Test]
        public void ChecksPrints()
        {
            long lOne = AddBarCode("BC1", 5), lTwo = AddBarCode("BC2", 5);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            string sReturn = "";
            // With both print counts at 0 the check returns false and gives the normal message.
            Assert.IsFalse(oCtl.Set_CheckPrintQty(lOne + "," + lTwo, 1, ref sReturn));
            Assert.AreEqual("正常！", sReturn);
            oCtl.Set_UpdatePrintQty(lOne + "," + lTwo);
            // After one Set_UpdatePrintQty both counts are 1, so the check against 1 returns true
            // and its message begins by listing both barcodes.
            Assert.IsTrue(oCtl.Set_CheckPrintQty(lOne + "," + lTwo, 1, ref sReturn));
            StringAssert.StartsWith("条码编号：BC1,BC2，", sReturn);
            // With the HInterID 5 counts at 1, the same check by interior id returns true against
            // 1 and false against 2.
            Assert.IsTrue(oCtl.Set_CheckPrintQty_SD(5, 1, ref sReturn));
            Assert.IsFalse(oCtl.Set_CheckPrintQty_SD(5, 2, ref sReturn));

            // BC1 exists and is not voided, so Set_BPrintQty returns false with the normal
            // message.
            Assert.IsFalse(oCtl.Set_BPrintQty("BC1", ref sReturn));
            Assert.AreEqual("正常！", sReturn);
        }

        [Test]
        public void PrintIsBlockedForAVoidedOrMissingBarCode()
        {
            long lItemID = AddBarCode("BC1", 0);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            string sReturn = "";
            Assert.IsTrue(oCtl.Cancelltion(lItemID.ToString(), "BC1", "boss"));
            // For the voided BC1 and for a barcode that does not exist, Set_BPrintQty returns
            // true. The voided case also gives a message, and the print count stays 0.
            Assert.IsTrue(oCtl.Set_BPrintQty("BC1", ref sReturn));
            Assert.AreNotEqual("", sReturn);
            Assert.IsTrue(oCtl.Set_BPrintQty("none", ref sReturn));
            Assert.AreEqual(0, PrintQty(lItemID));
        }

        [Test]
        public void VoidsAndRestoresWithLogRows()
        {
            long lOne = AddBarCode("BC1", 0), lTwo = AddBarCode("BC2", 0);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            // Voids both rows in one call. Row index 1 is BC2 because the rows are ordered by
            // HItemID, and the call writes one log row per barcode.
            Assert.IsTrue(oCtl.Cancelltion(lOne + "," + lTwo, "BC1#BC2", "boss"));
            DataTable oRows = Rows("select HStopflag,HDeleteMan from Gy_BarCodeBill order by HItemID");
            Assert.IsTrue(ClsPub.isBool(oRows.Rows[1]["HStopflag"]));
            Assert.AreEqual("boss", oRows.Rows[1]["HDeleteMan"]);
            Assert.AreEqual(2, LogRows("作废"));

            string sReturn = "";
            Assert.IsTrue(oCtl.UnCancelltion(lOne.ToString(), "BC1", "0", ref sReturn));
            Assert.IsFalse(ClsPub.isBool(Value("select HStopflag from Gy_BarCodeBill where HItemID=" + lOne)));
            Assert.AreEqual(1, LogRows("反作废"));
        }

        [Test]
        public void RestoreOfABarCodeNotVoidedIsRefused()
        {
            long lOne = AddBarCode("BC1", 0), lTwo = AddBarCode("BC2", 0);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            oCtl.Cancelltion(lOne.ToString(), "BC1", "boss");
            string sReturn = "";
            // BC2 was never voided, so restoring BC1 and BC2 together is refused as a whole: BC1
            // stays voided and no restore log row is written.
            Assert.IsFalse(oCtl.UnCancelltion(lOne + "," + lTwo, "BC1#BC2", "0", ref sReturn));
            Assert.AreNotEqual("", sReturn);
            Assert.IsTrue(ClsPub.isBool(Value("select HStopflag from Gy_BarCodeBill where HItemID=" + lOne)));
            Assert.AreEqual(0, LogRows("反作废"));
            // the refusal ended its transaction: the same object goes on working
            Assert.IsTrue(oCtl.UnCancelltion(lOne.ToString(), "BC1", "0", ref sReturn));
        }

        [Test]
        public void DeletesOneOrManyOrByStatements()
        {
            long lOne = AddBarCode("BC1", 0), lTwo = AddBarCode("BC2", 0), lThree = AddBarCode("BC3", 0);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            string sReturn = "";
            Assert.IsTrue(oCtl.DeleteBill(lOne, "BC1", ref sReturn));
            Assert.AreEqual(1, LogRows("删除"));
            // The multi-delete writes one log row per barcode, which makes two here, on top of the
            // single-delete row that is counted under another State.
            Assert.IsTrue(oCtl.MulDeleteBill(lTwo + "," + lThree, "BC2#BC3", ref sReturn));
            Assert.AreEqual(2, LogRows("批量删除"));
            Assert.AreEqual(0, Rows("select * from Gy_BarCodeBill").Rows.Count);

            AddBarCode("BC4", 0);
            // DeleteByMul runs the given statements as they are, so it removes BC4 and also clears
            // System_log. The sum of both row counts must therefore be 0.
            Assert.IsTrue(oCtl.DeleteByMul(new[] { "delete from Gy_BarCodeBill where HBarCode='BC4'", "delete from System_log" }, ref sReturn));
            Assert.AreEqual(0, Rows("select * from Gy_BarCodeBill").Rows.Count + Rows("select * from System_log").Rows.Count);
        }

        [Test]
        public void DeleteOfAPrintedBarCodeIsRefused()
        {
            long lOne = AddBarCode("BC1", 0), lTwo = AddBarCode("BC2", 0);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            oCtl.Set_PrintQty("BC2");
            string sReturn = "";
            // Once BC2 has been printed, deleting it is refused, and a multi-delete that includes
            // it is refused for the unprinted BC1 too. Both rows stay and no log row is written.
            Assert.IsFalse(oCtl.DeleteBill(lTwo, "BC2", ref sReturn));
            Assert.AreNotEqual("", sReturn);
            Assert.IsFalse(oCtl.MulDeleteBill(lOne + "," + lTwo, "BC1#BC2", ref sReturn));
            Assert.AreEqual(2, Rows("select * from Gy_BarCodeBill").Rows.Count);
            Assert.AreEqual(0, Rows("select * from System_log").Rows.Count);
        }

        [Test]
        public void AFailingStatementLeavesNothingOfItsTransaction()
        {
            AddBarCode("BC1", 0);
            ClsGy_BarCodeBill_Ctl oCtl = new ClsGy_BarCodeBill_Ctl();
            string sReturn = "";
            // The second statement names a table that does not exist, so the call throws. The
            // first statement's delete must be undone, leaving BC1's row in place.
            Assert.That(() => oCtl.DeleteByMul(new[] { "delete from Gy_BarCodeBill", "delete from NoSuchTable" }, ref sReturn), Throws.Exception);
            Assert.AreEqual(1, Rows("select * from Gy_BarCodeBill").Rows.Count);
        }
    }
}
