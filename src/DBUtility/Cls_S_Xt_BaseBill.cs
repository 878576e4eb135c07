/*
 * Lists rows of the view in ViewName with one query built from the select list, a where 1=1 base,
 * sCondtion, the caller's filter and sOrderSql.
 */
using System.Data;
using SQLHelper;
using Pub_Class;

namespace DBUtility
{
    /// <summary>
    /// 源单列表基类：列出视图 ViewName 中符合条件的行
    /// </summary>
    public class Cls_S_Xt_BaseBill
    {
        public ClsCN oCn = new ClsCN();
        public string ViewName = "";
        public string mvarReportTitle = "";
        public string mvarItemKey = "";
        public string sCondtion = "";
        public string sOrderSql = "";
        public string sKeyCol = "";
        public string sShowItemSql = " * ";

        public DataSet GetList(string sWhere)
        {
            // sCondtion and sWhere must each start with and, e.g. " and HItemID=5", to follow
            // where 1=1; any error message lands in ClsPub.sExeReturnInfo.
            return oCn.RunProcReturn("select " + sShowItemSql + " from " + ViewName + " where 1=1 " + sCondtion + " " + sWhere + " " + sOrderSql, ViewName, ref ClsPub.sExeReturnInfo);
        }
    }
}
