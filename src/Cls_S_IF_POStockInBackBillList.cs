/*
 * Configures the shared bill-list base for purchase return bills from their source view:
 * unfiltered, newest bill numbers first then hsubid, with 部门 as key column.
 */
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_POStockInBackBillList
    /// 修改纪录
    /// 修改内容：禅道462 采购退料单，采购入库单，退料单改 为列表
    /// </summary>
    public class Cls_S_IF_POStockInBackBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_POStockInBackBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_POStockInBackBillList_Source";
            mvarReportTitle = "采购退料单";
            mvarItemKey = "1239";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "部门";
        }
    }
}
