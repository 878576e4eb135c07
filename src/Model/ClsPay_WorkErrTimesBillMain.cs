/*
 * Bill header adding five fields to the shared ClsXt_BillMain_Model fields.
 */
namespace Model
{
    /// <summary>
    /// 异常考勤记录单表头
    /// </summary>
    public class ClsPay_WorkErrTimesBillMain : ClsXt_BillMain_Model
    {
        public bool HCloseType;
        public long HDeptID;
        public long HGroupID;
        public string HPayType;
        public bool HSaveType;
    }
}
