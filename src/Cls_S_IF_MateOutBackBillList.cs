/*
 * Configures the shared bill-list base for production material return bills: unfiltered, newest
 * bill numbers first then hsubid, with 部门 as key column.
 */
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_MateOutBackBillList
    /// 修改纪录
    /// 修改内容：程序启动，改为列表方式
    /// </summary>
    public class Cls_S_IF_MateOutBackBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_MateOutBackBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_MateOutBackBillList_Source";
            mvarReportTitle = "生产退料单";
            mvarItemKey = "1244";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "部门";
        }
    }
}
