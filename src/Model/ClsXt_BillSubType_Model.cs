/*
 * Extends ClsGy_Base_Model with five fields; HBillType here is a long, unlike the string HBillType
 * of bill headers.
 */
namespace Model
{
    /// <summary>
    /// 单据子类型实体
    /// </summary>
    public class ClsXt_BillSubType_Model : ClsGy_Base_Model
    {
        public string HMakeEmp;
        public string HUseFlag;
        public long HBillType;
        public long HCREATEORGID;
        public long HUSEORGID;
    }
}
