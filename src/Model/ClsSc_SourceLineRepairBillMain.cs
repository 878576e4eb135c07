/*
 * Stand-alone header of fourteen fields, not derived from ClsXt_BillMain_Model, so it lacks the
 * shared status and audit fields, and its HDate is a string rather than a DateTime.
 */
namespace Model
{
    /// <summary>
    /// 产线返修记录单表头
    /// </summary>
    public class ClsSc_SourceLineRepairBillMain
    {
        public long HInterID;
        public string HDate;
        public string HBillNo;
        public long HDeptID;
        public long HEmpID;
        public long HMaterID;
        public long HProdOrgID;
        public long HSourceID;
        public string HIPAddr;
        public string HMacAddr;
        public long HProcess;
        public string HProdMac;
        public long HWorkStationID;
        public string HBarCode;
    }
}
