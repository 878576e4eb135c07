/*
 * Tests bill classes derived from ClsXt_BaseBill, each keeping a header in a Main table and lines
 * in a Sub table named after the class. Rows are usually written with raw SQL through InsertHead
 * and InsertLines, then a bill object made by reflection is asked to ShowBill or CheckBill, and
 * the result is read back through its public fields omodel and DetailColl or by querying the
 * tables. Checking a pay bill also stamps the employees on its lines in Gy_Staff. The
 * first-piece-check bill stores readings in a value grid, and the source line repair bill is
 * written through its own AddBill and ModifyBill.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using DBUtility;
using Model;
using NUnit.Framework;
using Pub_Class;

namespace DAL.Tests
{
    /// <summary>
    /// The bills.
    /// </summary>
    public class BillTests : DbTest
    {
        /// <summary>
        /// Source for ShowBillOfABillThatIsNotThereSaysSo; each one-element array passes one bill
        /// Type.
        /// </summary>
        private static object[] AllBills =
        {
            new object[] { typeof(ClsPay_AbsentBill) }, new object[] { typeof(ClsPay_EarlyLateErrBill) },
            new object[] { typeof(ClsPay_RewardPunishBill) }, new object[] { typeof(ClsPay_WorkErrTimesBill) },
            new object[] { typeof(ClsQC_FirstPieceCheckBill) }, new object[] { typeof(ClsSb_EquipSparepartsBill) },
            new object[] { typeof(ClsSb_EquipSparepartsChangeBill) }, new object[] { typeof(ClsSb_EquipStatusChangeBill) },
            new object[] { typeof(ClsSc_SourceLineRepairBill) },
        };

        // ClsPay_AbsentBill keeps its bill in Pay_AbsentBillMain and Pay_AbsentBillSub
        private static string BillOf(Type oType)
        {
            // Drops the first three characters, so every bill type here must be named Cls plus its
            // table stem; a name shorter than three characters throws.
            return oType.Name.Substring(3);
        }

        private static void InsertHead(string sBill, long lInterID, string sCols = "", string sValues = "")
        {
            // Every header gets bill number "No-" plus its ID and date 2024-03-05, which
            // AssertShown expects for bill 1. Non-empty sCols and sValues must start with a comma
            // to extend the lists, e.g. ",HMaterID" with ",7".
            Exec("insert into " + sBill + "Main(HInterID,HBillNo,HDate" + sCols + ") values(" + lInterID + ",'No-" + lInterID + "','2024-03-05'" + sValues + ")");
        }

        // each line's values start with its HEntryID
        private static void InsertLines(string sBill, long lInterID, string sCols, params string[] sLines)
        {
            // For example, bill 1 with sCols "HEmpID,HAbsentDays" and line "1,1,2" inserts values
            // (1,1,1,2): entry 1, employee 1, value 2.
            foreach (string sLine in sLines)
                Exec("insert into " + sBill + "Sub(HInterID,HEntryID," + sCols + ") values(" + lInterID + "," + sLine + ")");
        }

        private static object Field(object oObject, string sName)
        {
            // Only public fields are found; a property or a wrong name gives null and the call
            // throws.
            return oObject.GetType().GetField(sName).GetValue(oObject);
        }

        private static ClsXt_BaseBill Shown(Type oType, long lInterID)
        {
            ClsXt_BaseBill oBill = (ClsXt_BaseBill)Activator.CreateInstance(oType);
            string sReturn = "";
            // The bill's own message becomes the failure text if showing fails.
            Assert.IsTrue(oBill.ShowBill(lInterID, ref sReturn), sReturn);
            return oBill;
        }

        // bill 1 as inserted: header fields, then its lines in HEntryID order with the given values of sLineField
        private static void AssertShown(ClsXt_BaseBill oBill, string sHeadField, object oHead, string sLineField, params object[] oLines)
        {
            // The casts require the header to be a ClsXt_BillMain_Model and each line a
            // ClsXt_BillSub_Model.
            ClsXt_BillMain_Model oModel = (ClsXt_BillMain_Model)Field(oBill, "omodel");
            Assert.AreEqual(1, oModel.HInterID);
            Assert.AreEqual("No-1", oModel.HBillNo);
            Assert.AreEqual(new DateTime(2024, 3, 5), oModel.HDate);
            Assert.AreEqual(oHead, Field(oModel, sHeadField));
            ClsXt_BillSub_Model[] oSubs = ((IEnumerable)Field(oBill, "DetailColl")).Cast<ClsXt_BillSub_Model>().ToArray();
            // Lines must come back numbered exactly 1 to n in order; with two expected values that
            // is [1, 2].
            Assert.AreEqual(Enumerable.Range(1, oLines.Length).Select(i => (long)i).ToArray(), oSubs.Select(o => o.HEntryID).ToArray());
            Assert.AreEqual(oLines, oSubs.Select(o => Field(o, sLineField)).ToArray());
            // Every line belongs to bill 1, so lines of other bills were not loaded.
            Assert.IsTrue(oSubs.All(o => o.HInterID == 1));
        }

        private static void AssertChecked(string sTable, long lInterID)
        {
            // Filtering on the current user "tester" ignores bills checked by someone else, and
            // exactly one row must match.
            DataTable oRows = Rows("select HInterID,HCheckDate from " + sTable + " where HChecker='tester'");
            Assert.AreEqual(1, oRows.Rows.Count);
            Assert.AreEqual(lInterID, ClsPub.isLong(oRows.Rows[0]["HInterID"]));
            // The check date must be within a minute of the local clock.
            Assert.That(ClsPub.isDate(oRows.Rows[0]["HCheckDate"]), Is.EqualTo(DateTime.Now).Within(1).Minutes);
        }

        /// <summary>
        /// The header literal and the expected value differ in form: SQL "1" comes back as true,
        /// quoted text comes back without quotes.
        /// </summary>
        [TestCase(typeof(ClsPay_AbsentBill), "HExplanation", "'sick'", "sick", "HAbsentDays")]
        [TestCase(typeof(ClsPay_EarlyLateErrBill), "HInnerBillNo", "'IN-1'", "IN-1", "HLateQty")]
        [TestCase(typeof(ClsPay_RewardPunishBill), "HAutoSaveFlag", "1", true, "HMoney")]
        [TestCase(typeof(ClsPay_WorkErrTimesBill), "HPayType", "'hourly'", "hourly", "HEarlyQty")]
        public void ShowsAndChecksAPayBill(Type oType, string sHeadCol, string sHeadSql, object oHead, string sLineCol)
        {
            string sBill = BillOf(oType);
            // On the fresh database these three staff rows get IDs 1, 2 and 3, which the line
            // HEmpID values below refer to.
            Exec("insert into Gy_Staff(HNumber,HName) values('E1','One'),('E2','Two'),('E3','Three')");
            InsertHead(sBill, 1, "," + sHeadCol, "," + sHeadSql);
            // Bill 1 has entry 1 for employee 1 with value 2, and entry 2 for employee 3 with
            // value 5.
            InsertLines(sBill, 1, "HEmpID," + sLineCol, "1,1,2", "2,3,5");
            // Bill 2 is already checked by "boss" and has one line for employee 2.
            InsertHead(sBill, 2, ",HChecker", ",'boss'");
            InsertLines(sBill, 2, "HEmpID", "1,2");

            ClsXt_BaseBill oBill = (ClsXt_BaseBill)Activator.CreateInstance(oType);
            // CheckBill is called by reflection; the array carries the long ID and the ref
            // message, which Invoke writes back into oArgs[1].
            object[] oArgs = { 1L, "" };
            Assert.IsTrue((bool)oType.GetMethod("CheckBill").Invoke(oBill, oArgs));
            AssertChecked(sBill + "Main", 1);
            DataTable oStaff = Rows("select HItemID from Gy_Staff where HModifyTime is not null order by HItemID");
            // Checking bill 1 stamps HModifyTime only on employees 1 and 3, the ones on its lines;
            // employee 2 appears only on bill 2 and stays unstamped.
            Assert.AreEqual(new long[] { 1, 3 }, oStaff.Rows.Cast<DataRow>().Select(o => ClsPub.isLong(o[0])).ToArray());

            oBill = Shown(oType, 1);
            // The values 2 and 5 are those inserted for entries 1 and 2.
            AssertShown(oBill, sHeadCol, oHead, sLineCol, 2, 5);
            Assert.AreEqual(new long[] { 1, 3 }, ((IEnumerable)Field(oBill, "DetailColl")).Cast<object>().Select(o => Field(o, "HEmpID")).ToArray());
            // bill 2 leaves HAutoSaveFlag and HSaveType NULL
            Shown(oType, 2);
        }

        [TestCase(typeof(ClsPay_AbsentBill))]
        [TestCase(typeof(ClsPay_EarlyLateErrBill))]
        [TestCase(typeof(ClsPay_RewardPunishBill))]
        [TestCase(typeof(ClsPay_WorkErrTimesBill))]
        public void CheckOfAPayBillIsUndoneWhenTheEmployeeUpdateFails(Type oType)
        {
            // Only the header is inserted; dropping Gy_Staff makes the employee update inside
            // CheckBill fail.
            InsertHead(BillOf(oType), 1);
            Exec("drop table Gy_Staff");
            object[] oArgs = { 1L, "" };
            // Invoke wraps the failure, so only some exception is expected.
            Assert.That(() => oType.GetMethod("CheckBill").Invoke(Activator.CreateInstance(oType), oArgs), Throws.Exception);
            // HChecker is still NULL, so the failed employee update leaves the bill unchecked.
            Assert.AreEqual(DBNull.Value, Value("select HChecker from " + BillOf(oType) + "Main"));
        }

        [Test]
        public void RecordsReadingsShowsAndChecksAFirstPieceCheckBill()
        {
            // The header has material 7 and HLastResult 1.
            InsertHead("QC_FirstPieceCheckBill", 1, ",HMaterID,HLastResult", ",7,1");
            // The lines are inserted out of order, entry 2 before entry 1, so the display order
            // has to come from HEntryID.
            InsertLines("QC_FirstPieceCheckBill", 1, "HQCStd", "2,'10±0.2'", "1,'5±0.1'");
            // The grid already has an old reading for entry 1 and one for entry 2.
            Exec("insert into QC_FirstPieceCheckBillSub_ValueGrid(HInterID,HEntryID,HSEQ,HInSpectResult) values(1,1,1,'old'),(1,2,1,'other line')");

            ClsQC_FirstPieceCheckBill oBill = new ClsQC_FirstPieceCheckBill();
            oBill.DetailColl_Value.Add(new ClsQC_FirstPieceCheckBillSub_ValueGrid { HSEQ = 1, HInSpectResult = "OK", HInSpectValue = 5.05, HInSpectValueT = "O'K" });
            oBill.DetailColl_Value.Add(new ClsQC_FirstPieceCheckBillSub_ValueGrid { HSEQ = 2, HInSpectResult = "NG", HInSpectValue = 5.25, HInSpectValueB = 1 });
            long lInterID = 1, lEntryID = 1;
            string sReturn = "";
            // Writes readings for bill 1, entry 1 only.
            Assert.IsTrue(oBill.AddValue(ref sReturn, ref lInterID, ref lEntryID), sReturn);
            DataTable oValues = Rows("select HEntryID,HSEQ,HInSpectResult,HInSpectValue,HInSpectValueB,HInSpectValueT from QC_FirstPieceCheckBillSub_ValueGrid order by HEntryID,HSEQ");
            // Sorted by entry and sequence: (1,1) OK, (1,2) NG, (2,1) "other line"; entry 1's old
            // reading is gone while entry 2's row stays.
            Assert.AreEqual(new[] { "OK", "NG", "other line" }, oValues.Rows.Cast<DataRow>().Select(o => o["HInSpectResult"]).ToArray());
            Assert.AreEqual(5.25, ClsPub.isDoule(oValues.Rows[1]["HInSpectValue"]));
            Assert.AreEqual(1, ClsPub.isDoule(oValues.Rows[1]["HInSpectValueB"]));
            // The quote in the text reading is stored unchanged.
            Assert.AreEqual("O'K", oValues.Rows[0]["HInSpectValueT"]);

            Assert.IsTrue(oBill.ShowBill(1, ref sReturn), sReturn);
            // "5±0.1" belongs to entry 1, so it is shown first although it was inserted second.
            AssertShown(oBill, "HMaterID", 7, "HQCStd", "5±0.1", "10±0.2");
            Assert.IsTrue(oBill.omodel.HLastResult);

            // The check stamps only this header, as AssertChecked confirms.
            Assert.IsTrue(oBill.CheckBill(1, ref sReturn));
            AssertChecked("QC_FirstPieceCheckBillMain", 1);
        }

        [TestCase(typeof(ClsSb_EquipSparepartsBill), "HEquipID", "5", 5, "HMaterID")]
        [TestCase(typeof(ClsSb_EquipSparepartsChangeBill), "HEquipID", "5", 5, "HMaterID_New")]
        [TestCase(typeof(ClsSb_EquipStatusChangeBill), "HReason", "'broken'", "broken", "HStatusID_New")]
        public void ShowsAnEquipmentBill(Type oType, string sHeadCol, string sHeadSql, object oHead, string sLineCol)
        {
            string sBill = BillOf(oType);
            InsertHead(sBill, 1, ",HDeptID," + sHeadCol, ",4," + sHeadSql);
            InsertLines(sBill, 1, "HQty," + sLineCol, "1,3,8", "2,1,9");
            // Bill 2 has one line with value 6, which must not appear among bill 1's lines.
            InsertHead(sBill, 2);
            InsertLines(sBill, 2, sLineCol, "1,6");

            ClsXt_BaseBill oBill = Shown(oType, 1);
            AssertShown(oBill, sHeadCol, oHead, sLineCol, 8, 9);
            Assert.AreEqual(4, Field(Field(oBill, "omodel"), "HDeptID"));
            // HQty of entry 1 is 3, as inserted.
            Assert.AreEqual(3, Field(((IList)Field(oBill, "DetailColl"))[0], "HQty"));
        }

        [TestCaseSource("AllBills")]
        public void ShowBillOfABillThatIsNotThereSaysSo(Type oType)
        {
            InsertHead(BillOf(oType), 1);
            ClsXt_BaseBill oBill = (ClsXt_BaseBill)Activator.CreateInstance(oType);
            string sReturn = "";
            // Only bill 1 exists, so asking for bill 2 must return false.
            Assert.IsFalse(oBill.ShowBill(2, ref sReturn));
            // The message is compared exactly as the bill sets it.
            Assert.AreEqual("单据未找到！", sReturn);
        }

        private static ClsSc_SourceLineRepairBill RepairBill(long lInterID, string sBillNo)
        {
            ClsSc_SourceLineRepairBill oBill = new ClsSc_SourceLineRepairBill();
            // HDate is a string in this header model; the quote in HBarCode must be stored and
            // read back unchanged.
            oBill.omodel = new ClsSc_SourceLineRepairBillMain { HInterID = lInterID, HBillNo = sBillNo, HDate = "2024-03-05", HEmpID = 3, HMaterID = 7, HBarCode = "B'1" };
            // Two repair lines with bad-reason IDs 11 and 12, then a single material line.
            for (int i = 1; i <= 2; i++)
                oBill.DetailColl.Add(new ClsSc_SourceLineRepairBillSub { HInterID = lInterID, HEntryID = i, HBadReasonID = 10 + i, HRepairResult = "fixed " + i, HCreator = "tester", HCreateDate = "2024-03-05" });
            oBill.DetailMaterColl.Add(new ClsSc_SourceLineRepairBillSub_Mater { HInterID = lInterID, HEntryID = 1, HMaterID = 8, HUnitID = 2, HBarCode = "M1" });
            return oBill;
        }

        // the header, then its repair lines, then its material lines, one text each
        private static string[] RepairRows()
        {
            return Rows("select HBillNo,HEmpID,null from Sc_SourceLineRepairBillMain union all select 'line',HEntryID,HRepairResult from Sc_SourceLineRepairBillSub"
                + " union all select 'mater',HMaterID,null from Sc_SourceLineRepairBillSub_Mater").Rows.Cast<DataRow>().Select(o => string.Join(" ", o.ItemArray).Trim()).ToArray();
        }

        [Test]
        public void AddsShowsAndModifiesASourceLineRepairBill()
        {
            string sReturn = "";
            Assert.IsTrue(RepairBill(1, "R-1").AddBill(ref sReturn), sReturn);
            DataRow oHead = Rows("select HYear,HPeriod,HBillType,HBillStatus from Sc_SourceLineRepairBillMain").Rows[0];
            // AddBill filled year and period to match the date 2024-03-05, plus the bill type and
            // status the test expects.
            Assert.AreEqual(new long[] { 2024, 3, 3748, 1 }, oHead.ItemArray.Select(o => ClsPub.isLong(o)).ToArray());

            ClsSc_SourceLineRepairBill oBill = new ClsSc_SourceLineRepairBill();
            Assert.IsTrue(oBill.ShowBill(1, ref sReturn), sReturn);
            Assert.AreEqual("R-1", oBill.omodel.HBillNo);
            Assert.AreEqual("2024-03-05", oBill.omodel.HDate);
            Assert.AreEqual("B'1", oBill.omodel.HBarCode);
            Assert.AreEqual(new[] { "fixed 1", "fixed 2" }, oBill.DetailColl.Select(o => o.HRepairResult).ToArray());
            // The second line has reason 10 + 2 = 12.
            Assert.AreEqual(12, oBill.DetailColl[1].HBadReasonID);
            Assert.AreEqual(8, oBill.DetailMaterColl.Single().HMaterID);

            oBill.omodel.HEmpID = 9;
            oBill.DetailColl.RemoveAt(0);
            oBill.DetailColl[0].HRepairResult = "redone";
            oBill.DetailMaterColl.Clear();
            Assert.IsTrue(oBill.ModifyBill(1, ref sReturn), sReturn);
            Assert.AreEqual(new[] { "R-1 9", "line 2 redone" }, RepairRows());
        }

        [Test]
        public void AddBillRefusesABillNumberOrHInterIDAlreadyThere()
        {
            string sReturn = "";
            RepairBill(1, "R-1").AddBill(ref sReturn);
            string[] sBefore = RepairRows();

            // Same bill number with a new HInterID is refused, and the message is left in
            // ClsPub.sExeReturnInfo rather than sReturn.
            Assert.IsFalse(RepairBill(2, "R-1").AddBill(ref sReturn));
            Assert.AreEqual("单据号已存在！", ClsPub.sExeReturnInfo);
            // A new bill number with an existing HInterID is refused too.
            Assert.IsFalse(RepairBill(1, "R-2").AddBill(ref sReturn));
            Assert.AreEqual("单据内码已存在！", ClsPub.sExeReturnInfo);
            // The tables match their earlier contents, so neither refused add wrote any rows.
            Assert.AreEqual(sBefore, RepairRows());
        }
    }
}
