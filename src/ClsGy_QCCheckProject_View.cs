/*
 * Looks up inspection schemes in Gy_QCCheckProjectMain for a calling helper screen. The
 * constructor sets up the full list query and the separate select, filter and order parts used for
 * a dropdown search. GetInfoByID and GetInfoByNumber each run one query on the private oCn object
 * and pass any non-empty result to GetInfo, which rebuilds omodel from the first row. Lookups
 * return false when nothing matches and let exceptions reach the caller.
 */
using System;
using System.Data;
using Model;
using DBUtility;
using SQLHelper;
using Pub_Class;

namespace DAL
{
    /// <summary>
    /// ClsGy_QCCheckProject_View 检验方案--用于呼叫	
    /// </summary>
    public class ClsGy_QCCheckProject_View : ClsGy_Base_View
    {
        /// <summary>
        /// 当前检验方案信息
        /// </summary>
        public ClsGy_QCCheckProjectMain omodel = new ClsGy_QCCheckProjectMain();

        /// <summary>
        /// 构造方法
        /// </summary>
        public ClsGy_QCCheckProject_View()
        {
            ViewNameForWeb = "h_v_Gy_QCCheckProject_ForWeb";
            //初始化内容
            MvarReportTitle = "检验方案";
            // MvarItemKey is both the table name concatenated into the two lookup queries and the
            // DataSet table name, so it must stay a valid table name.
            MvarItemKey = "Gy_QCCheckProjectMain";
            //调用时取第一个显示的列名
            SQLName = "Select HinterID HItemID,HBillNo 检验方案代码,HName 方案名称 from Gy_QCCheckProjectMain"
                + "     Order by HinterID ";
            // Dropdown search returns at most 30 rows, with HInterID as HItemID and the same
            // captions as SQLName.
            SQLNameForDown = " Select top 30 HinterID HItemID,HBillNo 检验方案代码,HName 方案名称 from Gy_QCCheckProjectMain ";//下拉框搜索
            SQLOrderForDown = "  Order by HBillNo ";//下拉框排序
            // Dropdown searches only offer rows with HStopflag=0 and sort by bill number, whereas
            // the full list in SQLName sorts by HinterID.
            SQLWhereForDown = "  where HStopflag=0  ";
        }
        /// <summary>
        /// 创建SqlDBHelper的实例
        /// </summary>
        private ClsCN oCn = new ClsCN();

        /// <summary>
        /// 销构方法
        /// </summary>
        public void Dispose()
        {
            // Only suppresses finalization; oCn and omodel are left as they are.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 根据信息内码得到某一记录的信息
        /// </summary>
        /// <param name="sItemID">信息内码</param>
        /// <returns></returns>
        public override bool GetInfoByID(Int64 sItemID)
        {
            try
            {
                // The numeric id is compared as a quoted string, e.g. HinterID='42';
                // ClsPub.sExeReturnInfo is a shared static that receives the call's execution
                // information.
                DataSet rds = oCn.RunProcReturn("Select * from " + MvarItemKey
                    + " Where HinterID='" + sItemID.ToString() + "'"
                    , MvarItemKey, ref ClsPub.sExeReturnInfo);
                // An empty result returns false and leaves the previous omodel untouched.
                if (rds.Tables[0].Rows.Count == 0)
                {//得到信息为空
                    return false;
                }
                else
                {//得到信息不为空
                    return this.GetInfo(rds);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 根据信息编号得到某一记录的信息
        /// </summary>
        /// <param name="sNumber">信息编号</param>
        /// <returns></returns>
        public override bool GetInfoByNumber(string sNumber)
        {
            try
            {
                // The bill number has single quotes doubled and null is treated as empty, so A'1
                // is sent as 'A''1'.
                DataSet rds = oCn.RunProcReturn("Select * from " + MvarItemKey
                    + " Where HBillNo='" + (sNumber ?? "").Replace("'", "''") + "'"
                    , MvarItemKey, ref ClsPub.sExeReturnInfo);
                if (rds.Tables[0].Rows.Count == 0)
                {//得到信息为空
                    return false;
                }
                else
                {//得到信息不为空
                    return this.GetInfo(rds);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 从数据集中得到信息
        /// </summary>
        /// <param name="DS">数据集</param>
        /// <returns></returns>
        public override bool GetInfo(System.Data.DataSet DS)
        {
            try
            {

                // A fresh model is created so no field of an earlier record survives; only row 0
                // is read, so extra rows with the same bill number are ignored, and a null
                // HInterID makes Convert.ToInt64 throw to the caller.
                omodel = new ClsGy_QCCheckProjectMain();
                omodel.HInterID = Convert.ToInt64(DS.Tables[0].Rows[0]["HInterID"]);
                omodel.HBillNo = DS.Tables[0].Rows[0]["HBillNo"].ToString().Trim();
                omodel.HName = DS.Tables[0].Rows[0]["HName"].ToString().Trim();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

}
