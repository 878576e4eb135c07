/*
 * Bill header adding five fields to the shared ClsXt_BillMain_Model fields.
 */
namespace Model
{
    /// <summary>
    /// 旷工单表头
    /// </summary>
    public class ClsPay_AbsentBillMain : ClsXt_BillMain_Model
    {
        public bool HCloseType;
        public long HDeptID;
        public long HGroupID;
        public string HExplanation;
        public string HInnerBillNo;
    }
}
