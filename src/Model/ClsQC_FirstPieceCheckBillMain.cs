/*
 * Bill header adding eleven fields to ClsXt_BillMain_Model; the quantities HICMOQty and
 * HProcExchQty are whole numbers, and HLastResult is a bool.
 */
namespace Model
{
    /// <summary>
    /// 首件检验单表头
    /// </summary>
    public class ClsQC_FirstPieceCheckBillMain : ClsXt_BillMain_Model
    {
        public long HSourceID;
        public long HICMOInterID;
        public string HICMOBillNo;
        public long HICMOQty;
        public long HProcExchInterID;
        public long HProcExchEntryID;
        public string HProcExchBillNo;
        public long HProcExchQty;
        public long HMaterID;
        public long HFirstCheckEmp;
        public bool HLastResult;
    }
}
