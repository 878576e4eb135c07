/*
 * Abstract base for maintaining one kind of master data: subclasses must supply AddNew and
 * ModifyByID, and HavParentCode reports false unless overridden.
 */
namespace DBUtility
{
    /// <summary>
    /// 基础资料维护基类
    /// </summary>
    public abstract class ClsGy_Base_Ctl
    {
        public string MvarItemKey = "";
        public string MvarReportTitle = "";

        public abstract bool AddNew();

        public abstract bool ModifyByID(long sItemID);

        public virtual bool HavParentCode(string sCode, long sItemID)
        {
            return false;
        }
    }
}
