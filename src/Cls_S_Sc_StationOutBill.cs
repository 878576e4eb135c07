/*
 * Configures the shared bill-list base for station-out report bills, ordered by bill number
 * ascending then hsubid, with 车间 as key column.
 */
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// Cls_S_Sc_StationOutBill
    /// 修改纪录
    /// 修改内容：禅道4244 工序出站汇报单
    /// </summary>
    public class Cls_S_Sc_StationOutBill : Cls_S_Xt_BaseBill
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_Sc_StationOutBill()
        {
            //初始化内容
            ViewName = "h_v_Sc_StationOutBillList";
            mvarReportTitle = "工序出站汇报单";
            mvarItemKey = "3791";
            sCondtion = "  ";
            sOrderSql = "  order by 单据号,hsubid ";
            sKeyCol = "车间";
        }
    }
}
