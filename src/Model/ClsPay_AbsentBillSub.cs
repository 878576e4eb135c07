/*
 * Entry row adding ten fields to ClsXt_BillSub_Model; HBTimes and HETimes are DateTime,
 * HAbsentDays a whole number.
 */
using System;

namespace Model
{
    /// <summary>
    /// 旷工单表体
    /// </summary>
    public class ClsPay_AbsentBillSub : ClsXt_BillSub_Model
    {
        public double HRelationQty;
        public double HRelationMoney;
        public string HCloseMan;
        public bool HCloseType;
        public DateTime HEntryCloseDate;
        public long HEmpID;
        public long HShiftsID;
        public DateTime HBTimes;
        public DateTime HETimes;
        public long HAbsentDays;
    }
}
