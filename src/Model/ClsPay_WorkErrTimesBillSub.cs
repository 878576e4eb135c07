/*
 * Entry row adding twelve fields to ClsXt_BillSub_Model; HEmpRate, HOverDays and the two time
 * fields are floats, the two counts longs.
 */
using System;

namespace Model
{
    /// <summary>
    /// 异常考勤记录单表体
    /// </summary>
    public class ClsPay_WorkErrTimesBillSub : ClsXt_BillSub_Model
    {
        public double HRelationQty;
        public double HRelationMoney;
        public string HCloseMan;
        public bool HCloseType;
        public DateTime HEntryCloseDate;
        public long HEmpID;
        public float HEmpRate;
        public float HOverDays;
        public long HLateQty;
        public float HLateTimes;
        public long HEarlyQty;
        public float HEarlyTimes;
    }
}
