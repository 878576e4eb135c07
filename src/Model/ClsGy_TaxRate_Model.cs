/*
 * Extends ClsGy_Base_Model with five fields; HTaxRate is the only floating-point one.
 */
namespace Model
{
    /// <summary>
    /// 税率实体
    /// </summary>
    public class ClsGy_TaxRate_Model : ClsGy_Base_Model
    {
        public string HMakeEmp;
        public double HTaxRate;
        public string HUseFlag;
        public long HUSEORGID;
        public long HCREATEORGID;
    }
}
