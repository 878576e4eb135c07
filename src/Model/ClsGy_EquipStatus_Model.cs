/*
 * Extends ClsGy_Base_Model with the same four fields; no behaviour.
 */
namespace Model
{
    /// <summary>
    /// 设备状态实体
    /// </summary>
    public class ClsGy_EquipStatus_Model : ClsGy_Base_Model
    {
        public string HUseFlag;
        public long HCREATEORGID;
        public string HMakeEmp;
        public long HUSEORGID;
    }
}
