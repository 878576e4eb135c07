/*
 * Entry row adding ten fields to ClsXt_BillSub_Model; HQty, HPrice and HMoney are independent
 * doubles with no computation here.
 */
using System;

namespace Model
{
    /// <summary>
    /// 奖罚单表体
    /// </summary>
    public class ClsPay_RewardPunishBillSub : ClsXt_BillSub_Model
    {
        public double HRelationQty;
        public double HRelationMoney;
        public string HCloseMan;
        public bool HCloseType;
        public DateTime HEntryCloseDate;
        public long HEmpID;
        public long HDuSubsidyItemID;
        public double HQty;
        public double HPrice;
        public double HMoney;
    }
}
