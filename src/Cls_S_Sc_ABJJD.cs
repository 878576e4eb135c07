/*
 * Configures the shared bill-list base for the production status temporary list: empty item key
 * and key column, no filter, newest hsubid first.
 */
using Model;
using DBUtility;
using SQLHelper;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// Cls_S_Sc_ABJJD 生产状态临时表	
    /// </summary>
    public class Cls_S_Sc_ABJJD : Cls_S_Xt_BaseBill
    {
       
        /// <summary>
        /// 构造方法
        /// </summary>
        public Cls_S_Sc_ABJJD()
        {
            //初始化内容
            ViewName = "h_v_Sc_ABJJD";//frmhelp的窗口
            mvarReportTitle = "生产状态临时表列表";
            mvarItemKey = "";
            sCondtion = "   ";
            sOrderSql = "  order by hsubid desc  ";
            sKeyCol = "";
        }
    }
}
