/*
 * Extends ClsGy_Base_Model with seven fields, including HCheckEmp, HMakeEmp, HModifyEmp and
 * HStopEmp as plain strings.
 */
namespace Model
{
    /// <summary>
    /// 税组合设置实体
    /// </summary>
    public class ClsGy_TaxMIXMain_Model : ClsGy_Base_Model
    {
        public long HCREATEORGID;
        public string HCheckEmp;
        public string HMakeEmp;
        public string HModifyEmp;
        public string HStopEmp;
        public long HUSEORGID;
        public string HUseFlag;
    }
}
