/*
 * Entry row adding twelve fields to ClsXt_BillSub_Model; HQty and HSNFlag are longs, and
 * HBeginDate and HEndDate are DateTime.
 */
using System;

namespace Model
{
    /// <summary>
    /// 设备备品备件表体
    /// </summary>
    public class ClsSb_EquipSparepartsBillSub : ClsXt_BillSub_Model
    {
        public double HRelationQty;
        public double HRelationMoney;
        public string HCloseMan;
        public bool HCloseType;
        public DateTime HEntryCloseDate;
        public string HBillNo_bak;
        public long HMaterID;
        public long HQty;
        public string HPartAddr;
        public long HSNFlag;
        public DateTime HBeginDate;
        public DateTime HEndDate;
    }
}
