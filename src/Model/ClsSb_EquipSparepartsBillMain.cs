/*
 * Bill header adding ten fields to ClsXt_BillMain_Model, including the HMainSource fields and a
 * long HPrintQty.
 */
namespace Model
{
    /// <summary>
    /// 设备备品备件表头
    /// </summary>
    public class ClsSb_EquipSparepartsBillMain : ClsXt_BillMain_Model
    {
        public long HEquipID;
        public long HOrgID;
        public bool HCloseType;
        public string HMainSourceBillType;
        public long HMainSourceInterID;
        public long HMainSourceEntryID;
        public string HMainSourceBillNo;
        public long HPrintQty;
        public long HEmpID;
        public long HDeptID;
    }
}
