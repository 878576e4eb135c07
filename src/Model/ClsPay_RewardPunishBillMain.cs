/*
 * Bill header adding six fields to ClsXt_BillMain_Model, among them the HAutoSaveFlag bool.
 */
namespace Model
{
    /// <summary>
    /// 奖罚单表头
    /// </summary>
    public class ClsPay_RewardPunishBillMain : ClsXt_BillMain_Model
    {
        public bool HCloseType;
        public long HDeptID;
        public long HGroupID;
        public string HExplanation;
        public string HInnerBillNo;
        public bool HAutoSaveFlag;
    }
}
