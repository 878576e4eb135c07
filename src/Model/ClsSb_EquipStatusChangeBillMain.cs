/*
 * Bill header adding eleven fields to ClsXt_BillMain_Model: the HMainSource fields, a long
 * HPrintQty and three text fields.
 */
namespace Model
{
    /// <summary>
    /// 设备状态变更单表头
    /// </summary>
    public class ClsSb_EquipStatusChangeBillMain : ClsXt_BillMain_Model
    {
        public bool HCloseType;
        public string HMainSourceBillType;
        public long HMainSourceInterID;
        public long HMainSourceEntryID;
        public string HMainSourceBillNo;
        public long HPrintQty;
        public long HEmpID;
        public long HDeptID;
        public string HReason;
        public string HExplanation;
        public string HInnerBillNo;
    }
}
