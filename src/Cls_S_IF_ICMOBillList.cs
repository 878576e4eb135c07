/*
 * Configures the shared bill-list base for production task orders: view, title, item key, newest
 * bill numbers first then hsubid, and 单据号 as key column.
 */
using Model;
using DBUtility;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_ICMOBillList 生产任务单表头	
    /// </summary>
    public class Cls_S_IF_ICMOBillList : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_ICMOBillList()
        {
            //初始化内容
            ViewName = "h_v_IF_ICMOBillList";
            mvarReportTitle = "生产任务单";
            mvarItemKey = "85";
            // Keeps only rows with 审核人 set and 关闭人 and 行关闭人 empty, nulls counting as empty.
            sCondtion = "   and isnull(审核人,'')<>'' and isnull(关闭人,'')='' and isnull(行关闭人,'')='' ";
            sOrderSql = "  order by 单据号 desc,hsubid  ";
            sKeyCol = "单据号";
        }
    }
}
