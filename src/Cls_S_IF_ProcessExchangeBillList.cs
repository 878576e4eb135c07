/*
 * Configures the shared bill-list base for process transfer cards: unfiltered, newest bill numbers
 * first then hsubid, with 单据号 rather than 部门 as key column.
 */
using DBUtility;
using Model;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_ProcessExchangeBillList
    /// 修改纪录
    /// 修改内容：改为列表形式
    /// </summary>
    public class Cls_S_IF_ProcessExchangeBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_ProcessExchangeBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_ProcessExchangeBillList_Source";
            mvarReportTitle = "工序流转卡";

            mvarItemKey = "3772";
            sCondtion = "    ";
            sOrderSql = "  order by 单据号 desc,hsubid ";
            sKeyCol = "单据号";
        }
    }
}
