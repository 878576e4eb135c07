/*
 * Points the shared bill-list base at the lightweight production report view, selecting all
 * columns, with empty filter and ordering text.
 */
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// Cls_S_IF_ICMOReportBill_Lite 
    /// 修改纪录
    /// 修改内容：禅道2812  增加轻量级的生产工序汇报单
    /// </summary>
    public class Cls_S_IF_ICMOReportBill_Lite : Cls_S_Xt_BaseBill
    {
        public Cls_S_IF_ICMOReportBill_Lite()
        {
            ViewName = "h_v_IF_ICMOReportBillList_Lite";
            sShowItemSql = " * ";
            sCondtion = "";
            sOrderSql = "";
        }
    }
}
