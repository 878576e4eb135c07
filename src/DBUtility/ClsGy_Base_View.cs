/*
 * Abstract base for reading one kind of master data: subclasses load a record by id, by number or
 * from a DataSet, and the name fields start empty for subclasses to fill.
 */
using System.Data;

namespace DBUtility
{
    /// <summary>
    /// 基础资料读取基类
    /// </summary>
    public abstract class ClsGy_Base_View
    {
        public string MvarItemKey = "";
        public string MvarReportTitle = "";
        public string SQLName = "";
        public string SQLNameForDown = "";
        public string SQLWhereForDown = "";
        public string SQLOrderForDown = "";
        public string ViewNameForWeb = "";

        public abstract bool GetInfoByID(long sItemID);

        public abstract bool GetInfoByNumber(string sNumber);

        public abstract bool GetInfo(DataSet Ds);
    }
}
