/*
 * Configures the shared bill-list base for direct transfer bills: unfiltered, newest bill numbers
 * first then hsubid, with 部门 as key column.
 */
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_MoveStockBillList
    /// </summary>
    public class Cls_S_IF_MoveStockBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_MoveStockBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_MoveStockBillList_Source";
            mvarReportTitle = "直接调拨单";
            mvarItemKey = "1207";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "部门";
        }
    }
}
