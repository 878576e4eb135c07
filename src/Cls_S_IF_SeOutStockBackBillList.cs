/*
 * Configures the shared bill-list base for return notices: unfiltered, newest bill numbers first
 * then hsubid, with 客户 as key column.
 */
using DBUtility;
using Model;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_SeOutStockBackBillList
    /// </summary>
    public class Cls_S_IF_SeOutStockBackBillList : Cls_S_Xt_BaseBill
    {

        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_SeOutStockBackBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_SeOutStockBackBillList_Source";
            mvarReportTitle = "退货通知单";
            mvarItemKey = "1403";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "客户";
        }
    }
}
