/*
 * Configures the shared bill-list base for other stock-in bills: unfiltered, newest bill numbers
 * first then hsubid, with 部门 as key column.
 */
using DBUtility;
using Model;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_OtherInBillList
    /// </summary>
    public class Cls_S_IF_OtherInBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_OtherInBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_OtherInBillList_Source";
            mvarReportTitle = "其他入库单";
            mvarItemKey = "1203";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "部门";
        }
    }
}
