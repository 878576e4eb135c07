/*
 * Tests base-data controllers that save several rows at once from DetailColl, each row getting its
 * own HItemID. Each test adds lines with AddNew, finds one row's ID with ItemID, shows that row
 * with ShowBill, edits and saves it with ModifyByID, then checks it with CheckBill and undoes the
 * check with AbandonCheck. AssertChecked ties the checker to the check date. Checking a
 * mould-material row also sets HUsed across rows, and standard work times can be deleted by
 * material and process.
 */
using System;
using NUnit.Framework;
using Model;
using Pub_Class;

namespace DAL.Tests
{
    /// <summary>
    /// Base data kept as lines (DetailColl).
    /// </summary>
    public class LineBaseDataTests : DbTest
    {
        private static long ItemID(string sTable, string sWhere)
        {
            // sWhere must pick out one row; if several match, Value takes the first.
            return ClsPub.isLong(Value("select HItemID from " + sTable + " where " + sWhere));
        }

        private static void AssertChecked(string sTable, long lItemID, string sChecker)
        {
            Assert.AreEqual(sChecker, Value("select HChecker from " + sTable + " where HItemID=" + lItemID));
            // A set checker must come with a check date after 2000; an empty checker with a date
            // ClsPub.isDate reads as 2000 or earlier.
            Assert.AreEqual(sChecker != "", ClsPub.isDate(Value("select HCheckDate from " + sTable + " where HItemID=" + lItemID)).Year > 2000);
        }

        [Test]
        public void MateMouldAddsShowsModifiesChecksAndStopsTheOthers()
        {
            ClsGy_MateMould_Ctl oCtl = new ClsGy_MateMould_Ctl();
            oCtl.DetailColl.Add(new ClsGy_MateMould_Model { HMaterID = 1, HRelationID = 7, HUnitID = 2, HBeginDate = new DateTime(2024, 5, 4), HRemark = "first" });
            oCtl.DetailColl.Add(new ClsGy_MateMould_Model { HMaterID = 1, HRelationID = 7, HUnitID = 2, HRemark = "second" });
            // Two rows share material 1 and mould 7, a third has material 2; only the first has a
            // begin date.
            oCtl.DetailColl.Add(new ClsGy_MateMould_Model { HMaterID = 2, HRelationID = 7, HUnitID = 2, HRemark = "other" });
            Assert.IsTrue(oCtl.AddNew());
            long lFirst = ItemID("Gy_MateMouldInfo", "HRemark='first'"), lSecond = ItemID("Gy_MateMouldInfo", "HRemark='second'");
            // The second row added gets HEntryID 2.
            Assert.AreEqual(2, ClsPub.isLong(Value("select HEntryID from Gy_MateMouldInfo where HItemID=" + lSecond)));

            string sReturn = "";
            Assert.IsTrue(oCtl.ShowBill(lFirst, ref sReturn));
            // Showing one ID loads only that row, although three were added together.
            Assert.AreEqual(1, oCtl.DetailColl.Count);
            Assert.AreEqual(new DateTime(2024, 5, 4), oCtl.DetailColl[0].HBeginDate);
            oCtl.DetailColl[0].HRemark = "O'Brien";
            oCtl.DetailColl[0].HUnitID = 3;
            Assert.IsTrue(oCtl.ModifyByID(lFirst));
            // The quote is doubled in the SQL literal to match the stored O'Brien.
            Assert.AreEqual(3, ClsPub.isLong(Value("select HUnitID from Gy_MateMouldInfo where HRemark='O''Brien'")));

            Assert.IsTrue(oCtl.CheckBill(lSecond, ref sReturn));
            AssertChecked("Gy_MateMouldInfo", lSecond, "tester");
            // After checking the second row, HUsed is true on the first row and false on the
            // second and on the material-2 row.
            Assert.AreEqual(new[] { true, false, false }, new[] {
                ClsPub.isBool(Value("select HUsed from Gy_MateMouldInfo where HItemID=" + lFirst)),
                ClsPub.isBool(Value("select HUsed from Gy_MateMouldInfo where HItemID=" + lSecond)),
                ClsPub.isBool(Value("select HUsed from Gy_MateMouldInfo where HRemark='other'")) });

            Assert.IsTrue(oCtl.AbandonCheck(lSecond, ref sReturn));
            AssertChecked("Gy_MateMouldInfo", lSecond, "");
        }

        [Test]
        public void StdWorkTimesAddsShowsModifiesChecksAndDeletes()
        {
            ClsGy_StdWorkTimes_Ctl oCtl = new ClsGy_StdWorkTimes_Ctl();
            // The first row is added stopped and with piece and price filled; the second only has
            // a time.
            oCtl.DetailColl.Add(new ClsGy_StdWorkTimes_Model { HMaterID = 1, HProcID = 4, HStdWorkTimes = 1.5, HStopflag = true, HStdPiece = 12, HStdPric = 0.5 });
            oCtl.DetailColl.Add(new ClsGy_StdWorkTimes_Model { HMaterID = 2, HProcID = 4, HStdWorkTimes = 3 });
            Assert.IsTrue(oCtl.AddNew());
            long lItemID = ItemID("Gy_StdWorkTimes", "HMaterID=1");

            string sReturn = "";
            Assert.IsTrue(oCtl.ShowBill(lItemID, ref sReturn));
            Assert.AreEqual(1, oCtl.DetailColl.Count);
            Assert.AreEqual(1.5, oCtl.DetailColl[0].HStdWorkTimes);
            Assert.IsTrue(oCtl.DetailColl[0].HStopflag);
            // The first save must go through with braces and a quote in the remark.
            oCtl.DetailColl[0].HRemark = "{0} O'Brien";
            oCtl.DetailColl[0].HUpperlimit = 2;
            oCtl.DetailColl[0].HStdPric = 0.75;
            Assert.IsTrue(oCtl.ModifyByID(lItemID));
            // A null remark is saved next; ShowBill then returns it as an empty string.
            oCtl.DetailColl[0].HRemark = null;
            Assert.IsTrue(oCtl.ModifyByID(lItemID));
            Assert.IsTrue(oCtl.ShowBill(lItemID, ref sReturn));
            Assert.AreEqual(2, oCtl.DetailColl[0].HUpperlimit);
            // The piece count 12 is kept from the add, while the price 0.75 comes from the modify.
            Assert.AreEqual(new[] { 12, 0.75 }, new[] { oCtl.DetailColl[0].HStdPiece, oCtl.DetailColl[0].HStdPric });
            Assert.AreEqual("", oCtl.DetailColl[0].HRemark);

            Assert.IsTrue(oCtl.CheckBill(lItemID, ref sReturn));
            AssertChecked("Gy_StdWorkTimes", lItemID, "tester");
            // The row was added stopped, but after the check its HStopflag reads false.
            Assert.IsFalse(ClsPub.isBool(Value("select HStopflag from Gy_StdWorkTimes where HItemID=" + lItemID)));
            Assert.IsTrue(oCtl.AbandonCheck(lItemID, ref sReturn));
            AssertChecked("Gy_StdWorkTimes", lItemID, "");

            // Material 1 with process 4 matches only the first row.
            Assert.IsTrue(oCtl.DeleteByMaterIDAndHProcID(1, 4));
            // Only the material-2 row is left.
            Assert.AreEqual(2, ClsPub.isLong(Value("select HMaterID from Gy_StdWorkTimes")));
        }

        [Test]
        public void SupMaterialAddsShowsModifiesAndChecks()
        {
            ClsGy_SupMaterial_Ctl oCtl = new ClsGy_SupMaterial_Ctl();
            oCtl.DetailColl.Add(new ClsGy_SupMaterial_Model { HMaterID = 1, HSupID = 8, HPackTypeID = 2, HMinQty = 100, HBagQty = 25, HBeginDate = new DateTime(2024, 5, 4) });
            Assert.IsTrue(oCtl.AddNew());
            // This controller keeps its rows in Gy_StdMinPickQty.
            long lItemID = ItemID("Gy_StdMinPickQty", "HMaterID=1");

            string sReturn = "";
            Assert.IsTrue(oCtl.ShowBill(lItemID, ref sReturn));
            ClsGy_SupMaterial_Model oShown = oCtl.DetailColl[0];
            // Supplier, pack type and both quantities come back as added.
            Assert.AreEqual(new object[] { 8L, 2L, 100.0, 25.0 }, new object[] { oShown.HSupID, oShown.HPackTypeID, oShown.HMinQty, oShown.HBagQty });
            oShown.HMinQty = 50;
            oShown.HRemark = "O'Brien";
            Assert.IsTrue(oCtl.ModifyByID(lItemID));
            Assert.IsTrue(oCtl.ShowBill(lItemID, ref sReturn));
            // The minimum quantity and the quoted remark were saved by ModifyByID.
            Assert.AreEqual(50, oCtl.DetailColl[0].HMinQty);
            Assert.AreEqual("O'Brien", oCtl.DetailColl[0].HRemark);

            Assert.IsTrue(oCtl.CheckBill(lItemID, ref sReturn));
            AssertChecked("Gy_StdMinPickQty", lItemID, "tester");
            // Undoing the check clears the checker and leaves a check date of 2000 or earlier.
            Assert.IsTrue(oCtl.AbandonCheck(lItemID, ref sReturn));
            AssertChecked("Gy_StdMinPickQty", lItemID, "");
        }
    }
}
