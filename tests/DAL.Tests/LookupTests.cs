/*
 * Checks that the factory day-off and QC check project views find a stored row by its key and by
 * its number, filling omodel on a hit and returning false on a miss. The day-off row is saved
 * through its control class's AddNew and its key read back by query. The QC rows are inserted with
 * raw SQL, and the QC test also runs the view's dropdown SQL pieces.
 */
using System;
using NUnit.Framework;

namespace DAL.Tests
{
    /// <summary>
    /// Lookups (the barcode's is in BarCodeTests).
    /// </summary>
    public class LookupTests : DbTest
    {
        [Test]
        public void FactoryDayOffIsLookedUpByIdAndNumber()
        {
            ClsGy_FactoryDayOff_Ctl oCtl = new ClsGy_FactoryDayOff_Ctl();
            oCtl.oModel.HNumber = "D1";
            oCtl.oModel.HFactoryDayOffDate = new DateTime(2024, 5, 4);
            oCtl.oModel.HNoFactoryDayOffDate = new DateTime(2024, 5, 11);
            oCtl.AddNew();
            long lItemID = Convert.ToInt64(Value("select HItemID from Gy_FactoryDayOff"));

            ClsGy_FactoryDayOff_View oView = new ClsGy_FactoryDayOff_View();
            Assert.IsTrue(oView.GetInfoByID(lItemID));
            Assert.AreEqual(new DateTime(2024, 5, 11), oView.omodel.HNoFactoryDayOffDate);
            // Clearing omodel makes the next assertions prove that GetInfoByNumber fills the model
            // itself rather than reusing what GetInfoByID left.
            oView.omodel = null;
            Assert.IsTrue(oView.GetInfoByNumber("D1"));
            Assert.AreEqual(lItemID, oView.omodel.HItemID);
            Assert.AreEqual(new DateTime(2024, 5, 4), oView.omodel.HFactoryDayOffDate);
            Assert.IsFalse(oView.GetInfoByID(lItemID + 1));
            Assert.IsFalse(oView.GetInfoByNumber("D2"));
        }

        [Test]
        public void QCCheckProjectIsLookedUpByIdAndBillNumber()
        {
            // Row 9 is the only stopped one (HStopflag 1), and key 5 stays unused for the miss
            // below.
            Exec("insert into Gy_QCCheckProjectMain(HInterID,HBillNo,HName,HStopflag) values(3,'QC1','First piece',0),(4,'QC2','Patrol',0),(9,'QC0','Old',1)");
            ClsGy_QCCheckProject_View oView = new ClsGy_QCCheckProject_View();
            Assert.IsTrue(oView.GetInfoByID(4));
            Assert.AreEqual("Patrol", oView.omodel.HName);
            Assert.IsTrue(oView.GetInfoByNumber("QC1"));
            Assert.AreEqual(3, oView.omodel.HInterID);
            Assert.IsFalse(oView.GetInfoByID(5));
            Assert.IsFalse(oView.GetInfoByNumber("QC'3"));

            // the dropdown search as a form runs it
            System.Data.DataTable oDown = Rows(oView.SQLNameForDown + oView.SQLWhereForDown + oView.SQLOrderForDown);
            // Only two of the three rows come back, the first being QC1 with its key as a long.
            Assert.AreEqual(new object[] { 3L, "QC1", "First piece" }, oDown.Rows[0].ItemArray);
            Assert.AreEqual(2, oDown.Rows.Count);
            Assert.AreEqual("HItemID", oDown.Columns[0].ColumnName);
        }
    }
}
