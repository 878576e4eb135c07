/*
 * Extends ClsGy_Base_Model with HUseFlag, HCREATEORGID, HMakeEmp and HUSEORGID; no behaviour.
 */
namespace Model
{
    /// <summary>
    /// 供货方联系人实体
    /// </summary>
    public class ClsGy_SupplierContact_Model : ClsGy_Base_Model
    {
        public string HUseFlag;
        public long HCREATEORGID;
        public string HMakeEmp;
        public long HUSEORGID;
    }
}
