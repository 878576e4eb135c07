/*
 * Shared fields of tree-shaped master records, inherited by many master-data models here; HLevel
 * and HParentID place a record in the tree.
 */
namespace Model
{
    /// <summary>
    /// 基础资料（树形）公共字段
    /// </summary>
    public class ClsGy_Base_Model
    {
        public long HLevel;
        public string HName;
        public string HNumber;
        public long HParentID;
        public string HShortNumber;
        public bool HEndFlag;
        public string HHelpCode;
        public string HRemark;
        public bool HStopflag;
        public long HItemID;
    }
}
