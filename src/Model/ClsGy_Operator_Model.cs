/*
 * Extends ClsGy_Base_Model with seven fields; HIsUse is an int, while HUseFlag is a string.
 */
namespace Model
{
    /// <summary>
    /// 业务员设置实体
    /// </summary>
    public class ClsGy_Operator_Model : ClsGy_Base_Model
    {
        public int HIsUse;
        public long HOperatorId;
        public string HOperatorType;
        public long HSEQ;
        public long HStaffId;
        public long HUSEORGID;
        public string HUseFlag;
    }
}
