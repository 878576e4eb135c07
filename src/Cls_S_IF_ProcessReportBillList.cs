/*
 * Configures the shared bill-list base for process report bills: unfiltered, newest bill numbers
 * first then hsubid, with 部门 as key column.
 */
using Model;
using DBUtility;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_ProcessReportBillList
    /// </summary>
    public class Cls_S_IF_ProcessReportBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_ProcessReportBillList()
        {
            ViewName = "h_v_IF_ProcessReportBillList_Source";
            //初始化内容
            mvarReportTitle = "工序汇报单";
            mvarItemKey = "3714";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "部门";
        }
    }
}
