/*
 * Entry row adding four long ids and three strings to ClsXt_BillSub_Model; HCreateDate is text.
 */
namespace Model
{
    /// <summary>
    /// 产线返修记录单表体
    /// </summary>
    public class ClsSc_SourceLineRepairBillSub : ClsXt_BillSub_Model
    {
        public long HBadReasonID;
        public long HBadTypeID;
        public long HBadProcID;
        public long HBadResultID;
        public string HCreator;
        public string HRepairResult;
        public string HCreateDate;
    }
}
