/*
 * Fields shared by bill entry rows: the row's own HInterID and HEntryID, HRemark, and four HSource
 * fields naming a source bill.
 */
namespace Model
{
    /// <summary>
    /// 单据表体公共字段
    /// </summary>
    public class ClsXt_BillSub_Model
    {
        public long HSourceInterID;
        public long HSourceEntryID;
        public string HSourceBillType;
        public string HSourceBillNo;
        public string HRemark;
        public long HInterID;
        public long HEntryID;
    }
}
