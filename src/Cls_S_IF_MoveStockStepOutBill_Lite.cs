/*
 * Points the shared bill-list base at the lightweight transfer step-out view with no filter, ten
 * rows in the select list, ordered by bill number descending then material number.
 */
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_MoveStockStepOutBill_Lite
    /// 修改纪录
    /// 修改内容：禅道4229 简易列表界面，简易调拨单出站和入站条码列表界面
    /// </summary>
    public class Cls_S_IF_MoveStockStepOutBill_Lite : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_IF_MoveStockStepOutBill_Lite()
        {
            //初始化内容
            ViewName = "h_v_IF_MoveStockStepOutBillList_Lite";
            sShowItemSql = " top 10 * ";
            sCondtion = "";
            sOrderSql = " order by 单据号 desc,hmaternumber ";
        }
    }
}
