/*
 * Extends ClsGy_Base_Model with the same four fields, in another order.
 */
namespace Model
{
    /// <summary>
    /// 收款条件实体
    /// </summary>
    public class ClsGy_RecCondition_Model : ClsGy_Base_Model
    {
        public string HMakeEmp;
        public string HUseFlag;
        public long HUSEORGID;
        public long HCREATEORGID;
    }
}
