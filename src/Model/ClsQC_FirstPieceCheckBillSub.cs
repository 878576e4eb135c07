/*
 * Entry row adding fourteen fields to ClsXt_BillSub_Model; HResult, HMax, HMin and HAvg are
 * strings, so nothing numeric is computed from them here.
 */
using System;

namespace Model
{
    /// <summary>
    /// 首件检验单表体
    /// </summary>
    public class ClsQC_FirstPieceCheckBillSub : ClsXt_BillSub_Model
    {
        public string HBillNo_bak;
        public string HCloseMan;
        public DateTime HEntryCloseDate;
        public bool HCloseType;
        public double HRelationQty;
        public double HRelationMoney;
        public long HQCCheckItemID;
        public string HQCStd;
        public string HUnit;
        public string HQCNote;
        public string HResult;
        public string HMax;
        public string HMin;
        public string HAvg;
    }
}
