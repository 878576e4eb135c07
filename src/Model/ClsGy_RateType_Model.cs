/*
 * Extends ClsGy_Base_Model with the same four fields; no behaviour.
 */
namespace Model
{
    /// <summary>
    /// 汇率实体
    /// </summary>
    public class ClsGy_RateType_Model : ClsGy_Base_Model
    {
        public string HUseFlag;
        public long HCREATEORGID;
        public string HMakeEmp;
        public long HUSEORGID;
    }
}
