/*
 * Bill header adding five fields to the shared ClsXt_BillMain_Model fields.
 */
namespace Model
{
    /// <summary>
    /// 迟到早退记录单列表表头
    /// </summary>
    public class ClsPay_EarlyLateErrBillMain : ClsXt_BillMain_Model
    {
        public bool HCloseType;
        public long HDeptID;
        public long HGroupID;
        public string HExplanation;
        public string HInnerBillNo;
    }
}
