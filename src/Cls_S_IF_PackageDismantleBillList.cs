/*
 * Configures the shared bill-list base for assembly and disassembly bills: unfiltered, newest bill
 * numbers first then hsubid, with 部门 as key column.
 */
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_PackageDismantleBillList
    /// </summary>
    public class Cls_S_IF_PackageDismantleBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_PackageDismantleBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_PackageDismantleBillList_Source";
            mvarReportTitle = "组装拆卸单";
            mvarItemKey = "1255";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "部门";
        }
    }
}
