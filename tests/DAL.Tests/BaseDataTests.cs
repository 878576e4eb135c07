/*
 * Tests tree-shaped base-data controllers against a fresh database, each controller created by
 * reflection from a listed Type. Add fills the controller's public oModel field by reflection,
 * saves it with AddNew and reads the new HItemID back by its number, so later steps can address
 * rows by ID. The shared case adds parent "01" and child "01.001", modifies the child by ID and
 * looks up a code clash. The other tests cover what a clash lookup ignores, renumbering of
 * children in the factory day-off table, and tax-mix lines saved and replaced with their header.
 */
using System;
using System.Collections.Generic;
using DBUtility;
using Model;
using NUnit.Framework;
using Pub_Class;

namespace DAL.Tests
{
    /// <summary>
    /// Base data kept as a tree.
    /// </summary>
    public class BaseDataTests : DbTest
    {
        /// <summary>
        /// Source for AddsModifiesAndFindsCodeClash: each entry is a one-element argument array, so
        /// NUnit passes the Type as the single parameter. A type added here runs the whole shared
        /// case, so it must create as a ClsGy_Base_Ctl whose oModel is a ClsGy_Base_Model.
        /// </summary>
        private static object[] TreeControllers =
        {
            // one code path, four tables
            new object[] { typeof(ClsGy_CustLocation_Ctl) }, new object[] { typeof(ClsGy_EquipStatus_Ctl) },
            new object[] { typeof(ClsGy_MouldStatus_Ctl) }, new object[] { typeof(ClsGy_RateType_Ctl) },
            // one code path, four tables
            new object[] { typeof(ClsGy_COMMONCONTACT_Ctl) }, new object[] { typeof(ClsGy_PaymentCondition_Ctl) },
            new object[] { typeof(ClsGy_StockStatus_Ctl) }, new object[] { typeof(ClsGy_SupplierContact_Ctl) },
            new object[] { typeof(ClsGy_Operator_Ctl) }, new object[] { typeof(ClsGy_Staff_Ctl) }, new object[] { typeof(ClsGy_Work_Ctl) },
            new object[] { typeof(ClsGy_TaxRate_Ctl) }, new object[] { typeof(ClsGy_RecCondition_Ctl) }, new object[] { typeof(ClsXt_BillSubType_Ctl) },
            new object[] { typeof(ClsGy_FactoryDayOff_Ctl) }, new object[] { typeof(ClsGy_TaxMIX_Ctl) },
        };

        private static ClsGy_Base_Model ModelOf(ClsGy_Base_Ctl oCtl)
        {
            // Looks the field up on the runtime type, so any listed controller with a public
            // instance field named oModel works; GetField returns null for a missing or non-public
            // field, and the call then throws.
            return (ClsGy_Base_Model)oCtl.GetType().GetField("oModel").GetValue(oCtl);
        }

        private static long Add(Type oType, string sNumber, long lParentID)
        {
            ClsGy_Base_Ctl oCtl = (ClsGy_Base_Ctl)Activator.CreateInstance(oType);
            ClsGy_Base_Model oModel = ModelOf(oCtl);
            oModel.HNumber = sNumber;
            oModel.HName = "O'Name " + sNumber;
            oModel.HParentID = lParentID;
            // The level is the count of dot-separated parts, so "01" gives 1 and "01.001" gives 2;
            // every new node starts as a leaf.
            oModel.HLevel = sNumber.Split('.').Length;
            oModel.HEndFlag = true;
            Assert.IsTrue(oCtl.AddNew());
            // Each test uses a number only once, so this lookup by HNumber finds the row just
            // added; Value throws if nothing was saved.
            return ClsPub.isLong(Value("select HItemID from " + oCtl.MvarItemKey + " where HNumber='" + sNumber + "'"));
        }

        [TestCaseSource("TreeControllers")]
        public void AddsModifiesAndFindsCodeClash(Type oType)
        {
            ClsGy_Base_Ctl oCtl = (ClsGy_Base_Ctl)Activator.CreateInstance(oType);
            string sTable = oCtl.MvarItemKey;
            // The parent goes in first so its ID can be given to the child.
            long lParentID = Add(oType, "01", 0);
            long lChildID = Add(oType, "01.001", lParentID);

            Assert.AreEqual("O'Name 01.001", Value("select HName from " + sTable + " where HItemID=" + lChildID));
            // Adding the child must clear the parent's HEndFlag, which was true when it was added.
            Assert.IsFalse(ClsPub.isBool(Value("select HEndFlag from " + sTable + " where HItemID=" + lParentID)), "parent is no longer a leaf");

            // This instance was never used by Add, which makes its own controllers, so every field
            // the modify needs is set here.
            ClsGy_Base_Model oModel = ModelOf(oCtl);
            oModel.HItemID = lChildID;
            oModel.HNumber = "01.001";
            oModel.HName = "Renamed";
            oModel.HParentID = lParentID;
            oModel.HLevel = 2;
            oModel.HEndFlag = true;
            // The day-off controller renumbers children from HOldNumber to the new number; giving
            // the unchanged number leaves nothing to rename.
            if (oCtl is ClsGy_FactoryDayOff_Ctl) ((ClsGy_FactoryDayOff_Ctl)oCtl).HOldNumber = "01.001";
            Assert.IsTrue(oCtl.ModifyByID(lChildID));
            Assert.AreEqual("Renamed", Value("select HName from " + sTable + " where HItemID=" + lChildID));

            // With 0 as the excluded ID, the existing child's number counts as a clash.
            Assert.IsTrue(oCtl.HavParentCode("01.001", 0));
            Assert.AreEqual(lChildID, oModel.HItemID);
        }

        [Test]
        public void CodeClashIsNotFoundForTheRecordItselfOrAStoppedRecord()
        {
            ClsGy_Staff_Ctl oCtl = new ClsGy_Staff_Ctl();
            long lItemID = Add(typeof(ClsGy_Staff_Ctl), "E1", 0);
            // Passing the record's own ID excludes it, so renumbering to its current code is not a
            // clash; an unused number is not one either.
            Assert.IsFalse(oCtl.HavParentCode("E1", lItemID));
            Assert.IsFalse(oCtl.HavParentCode("E2", 0));
            Exec("update Gy_Staff set HStopflag=1 where HItemID=" + lItemID);
            // Once HStopflag is 1, the record no longer counts, even with nothing excluded.
            Assert.IsFalse(oCtl.HavParentCode("E1", 0));
        }

        [Test]
        public void FactoryDayOffRenumbersTheChildrenOfARenamedCode()
        {
            long lParentID = Add(typeof(ClsGy_FactoryDayOff_Ctl), "01", 0);
            Add(typeof(ClsGy_FactoryDayOff_Ctl), "01.001", lParentID);
            // "011" starts with "01" but has no dot after it, so it must not be treated as a child
            // of "01".
            Add(typeof(ClsGy_FactoryDayOff_Ctl), "011", 0);

            ClsGy_FactoryDayOff_Ctl oCtl = new ClsGy_FactoryDayOff_Ctl();
            oCtl.oModel.HNumber = "02";
            oCtl.oModel.HName = "Parent";
            oCtl.oModel.HLevel = 1;
            // HOldNumber "01" to new "02": the child "01.001" should become "02.001".
            oCtl.HOldNumber = "01";
            Assert.IsTrue(oCtl.ModifyByID(lParentID));

            // Sorted as text, "011" comes before "02", so the expected list proves "011" kept its
            // number while both the parent and its child moved.
            Assert.AreEqual(new[] { "011", "02", "02.001" }, Numbers("Gy_FactoryDayOff"));
        }

        private static string[] Numbers(string sTable)
        {
            List<string> oNumbers = new List<string>();
            // Ordering by HNumber gives the test a fixed sequence to compare.
            foreach (System.Data.DataRow oRow in Rows("select HNumber from " + sTable + " order by HNumber").Rows) oNumbers.Add(oRow[0].ToString());
            return oNumbers.ToArray();
        }

        [Test]
        public void TaxMixKeepsItsLinesWithTheHeader()
        {
            ClsGy_TaxMIX_Ctl oCtl = new ClsGy_TaxMIX_Ctl();
            oCtl.oModel.HNumber = "T1";
            oCtl.oModel.HName = "Mix";
            oCtl.DetailColl.Add(new ClsGy_TaxMIXSub_Model { HTAXBENCHMARK = "A", FTAXRATEID = 3, FTAXBENCHMARKCORRVALUE = "0.13" });
            oCtl.DetailColl.Add(new ClsGy_TaxMIXSub_Model { HTAXBENCHMARK = "B", FTAXRATEID = 4, FTAXBENCHMARKCORRVALUE = "0.09" });
            // The header goes to Gy_TaxMIXMain and the lines to Gy_TaxMIXSub, linked by HTaxMixID.
            Assert.IsTrue(oCtl.AddNew());
            long lItemID = ClsPub.isLong(Value("select HItemID from Gy_TaxMIXMain where HNumber='T1'"));
            System.Data.DataTable oLines = Rows("select HTAXBENCHMARK,FTAXRATEID,HEntryID from Gy_TaxMIXSub where HTaxMixID=" + lItemID + " order by HEntryID");
            Assert.AreEqual(2, oLines.Rows.Count);
            Assert.AreEqual("A", oLines.Rows[0]["HTAXBENCHMARK"]);
            // The two lines get consecutive HEntryIDs in the order they were added.
            Assert.AreEqual(ClsPub.isLong(oLines.Rows[0]["HEntryID"]) + 1, ClsPub.isLong(oLines.Rows[1]["HEntryID"]));

            // ModifyByID is given the ID, and the model carries it as well.
            oCtl.oModel.HItemID = lItemID;
            oCtl.DetailColl.RemoveAt(0);
            Assert.IsTrue(oCtl.ModifyByID(lItemID));
            // Only the line with rate 4 is left after line "A" is removed.
            Assert.AreEqual(4, ClsPub.isLong(Value("select FTAXRATEID from Gy_TaxMIXSub where HTaxMixID=" + lItemID)));
            // Counting the whole table shows the old lines were replaced, not kept beside the new
            // set.
            Assert.AreEqual(1, ClsPub.isLong(Value("select count(*) from Gy_TaxMIXSub")));
        }
    }
}
