/*
 * Configures the shared bill-list base for production report bills: no extra filter, newest bill
 * numbers first then hsubid, and 部门 as key column.
 */
using DBUtility;
using Model;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_ICMOReportBillList
    /// </summary>
    public class Cls_S_IF_ICMOReportBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_ICMOReportBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_ICMOReportBillList_Source";
            mvarReportTitle = "生产汇报单";
            mvarItemKey = "3711";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "部门";
        }
    }
}
