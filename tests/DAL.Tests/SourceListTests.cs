/*
 * Runs each Cls_S_ list class against the same seeded lines in IF_SourceBillList and checks which
 * lines it returns and in what order. Each case creates the class by reflection, inserts the lines
 * under its ViewName, and calls GetList with an extra condition. It then flattens each row to bill
 * number plus line id and compares the joined text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DBUtility;
using NUnit.Framework;

namespace DAL.Tests
{
    /// <summary>
    /// Each Cls_S_ class lists its view's rows under its own condition and order.
    /// </summary>
    public class SourceListTests : DbTest
    {
        /// <summary>
        /// Bill number descending, then line id ascending within a bill, with all six lines kept.
        /// </summary>
        private const string ByBillNoDesc = "E6,D5,C4,B2,A1,A3";

        /// <summary>
        /// Keeps only B2, A1 and A3, dropping the lines with a null 审核人 or a set 关闭人 or 行关闭人.
        /// </summary>
        [TestCase(typeof(Cls_S_IF_ICMOBillList), 1, "B2,A1,A3")]
        [TestCase(typeof(Cls_S_IF_ICMOReportBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_ICMOReportBill_Lite), 1, null)]
        [TestCase(typeof(Cls_S_IF_MateOutBackBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_MoveStockBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_MoveStockStepOutBill_Lite), 2, "E6,E6,D5,D5,C4,C4,B2,B2,A3,A3")]
        [TestCase(typeof(Cls_S_IF_OtherInBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_POStockInBackBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_PackageDismantleBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_ProcessExchangeBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_ProcessReportBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_IF_SeOutStockBackBillList), 1, ByBillNoDesc)]
        [TestCase(typeof(Cls_S_Sc_ABJJD), 1, "E6,D5,C4,A3,B2,A1")]
        [TestCase(typeof(Cls_S_Sc_StationOutBill), 1, "A1,A3,B2,C4,D5,E6")]
        public void ListsItsOwnLinesUnderItsConditionAndOrder(Type oType, int iCopies, string sExpected)
        {
            Cls_S_Xt_BaseBill oList = (Cls_S_Xt_BaseBill)Activator.CreateInstance(oType);
            for (int k = 0; k < iCopies; k++)
            {
                // Each copy adds seven lines for this view and one under another view, which must
                // not show. A1 has material m2, C4 a null 审核人, D5 a 关闭人 and E6 a 行关闭人. F7's
                // material mx is removed by the GetList condition.
                Exec("insert into IF_SourceBillList(HViewName,单据号,hsubid,hmaternumber,审核人,关闭人,行关闭人) values"
                    + "('" + oList.ViewName + "','A',1,'m2','u','',''),('" + oList.ViewName + "','B',2,'m1','u','',''),"
                    + "('" + oList.ViewName + "','A',3,'m1','u','',''),('" + oList.ViewName + "','C',4,'m1',null,'',''),"
                    + "('" + oList.ViewName + "','D',5,'m1','u','x',''),('" + oList.ViewName + "','E',6,'m1','u','','x'),"
                    + "('" + oList.ViewName + "','F',7,'mx','u','',''),('another view','A',8,'m1','u','','')");
            }

            List<string> oLines = new List<string>();
            foreach (DataRow oRow in oList.GetList(" and hmaternumber<>'mx'").Tables[0].Rows) oLines.Add(oRow["单据号"].ToString() + oRow["hsubid"]);
            // A null expectation leaves the order unchecked, since the lines are sorted and only
            // the set of six is compared.
            if (sExpected == null) oLines.Sort(StringComparer.Ordinal);
            Assert.AreEqual(sExpected ?? "A1,A3,B2,C4,D5,E6", string.Join(",", oLines));
        }
    }
}
