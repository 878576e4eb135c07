/*
 * Entry row adding ten fields to ClsXt_BillSub_Model; the HLateQty and HEarlyQty counts are longs,
 * the matching times floats.
 */
using System;

namespace Model
{
    /// <summary>
    /// 迟到早退记录单列表表体
    /// </summary>
    public class ClsPay_EarlyLateErrBillSub : ClsXt_BillSub_Model
    {
        public double HRelationQty;
        public double HRelationMoney;
        public string HCloseMan;
        public bool HCloseType;
        public DateTime HEntryCloseDate;
        public long HEmpID;
        public long HLateQty;
        public float HLateTimes;
        public long HEarlyQty;
        public float HEarlyTimes;
    }
}
