/*
 * Bill header adding ten fields to ClsXt_BillMain_Model; they are the same ten as
 * ClsSb_EquipSparepartsBillMain, in another order.
 */
namespace Model
{
    /// <summary>
    /// 设备备品备件变更单表头
    /// </summary>
    public class ClsSb_EquipSparepartsChangeBillMain : ClsXt_BillMain_Model
    {
        public bool HCloseType;
        public string HMainSourceBillType;
        public long HMainSourceInterID;
        public long HMainSourceEntryID;
        public string HMainSourceBillNo;
        public long HPrintQty;
        public long HEmpID;
        public long HDeptID;
        public long HEquipID;
        public long HOrgID;
    }
}
