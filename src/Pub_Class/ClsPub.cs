/*
 * Process-wide static helpers: login fields the caller fills in, lenient converters that turn any
 * object into a long, int, double, float, bool, date or string and fall back to a default on bad
 * text, and a query for the server's current time. sExeReturnInfo is shared by every caller that
 * passes it by ref, so it holds only the last message written.
 */
using System;
using System.Data;
using System.Globalization;
using SQLHelper;

namespace Pub_Class
{
    /// <summary>
    /// 公共类：登录信息、数据类型转换、服务器日期
    /// </summary>
    public static class ClsPub
    {
        public enum Enum_BillStatus { saved = 1 }

        /// <summary>
        /// 最近一次执行语句的返回信息
        /// </summary>
        public static string sExeReturnInfo = "";

        /// <summary>
        /// 登录时由主程序填写
        /// </summary>
        public static string CurUserName = "";
        public static string ComputerName = Environment.MachineName;
        public static string IPAddress = "";

        /// <summary>
        /// Goes through text and falls back to 0, so null, DBNull, "" and "12.5" all give 0; isInt,
        /// isDoule and isSingle work the same way for their types.
        /// </summary>
        public static long isLong(object oValue)
        {
            long lValue;
            return long.TryParse(Convert.ToString(oValue), out lValue) ? lValue : 0;
        }

        public static int isInt(object oValue)
        {
            int iValue;
            return int.TryParse(Convert.ToString(oValue), out iValue) ? iValue : 0;
        }

        public static double isDoule(object oValue)
        {
            double dValue;
            return double.TryParse(Convert.ToString(oValue), out dValue) ? dValue : 0;
        }

        public static float isSingle(object oValue)
        {
            float fValue;
            return float.TryParse(Convert.ToString(oValue), out fValue) ? fValue : 0;
        }

        public static bool isBool(object oValue)
        {
            // A real bool passes straight through; text is true only for "1" or a case-insensitive
            // "true" after trimming, so "0", "yes" and null all give false.
            if (oValue is bool) return (bool)oValue;
            string sValue = Convert.ToString(oValue).Trim();
            bool bValue;
            return sValue == "1" || (bool.TryParse(sValue, out bValue) && bValue);
        }

        public static DateTime isDate(object oValue)
        {
            if (oValue is DateTime) return (DateTime)oValue;
            string sValue = Convert.ToString(oValue);
            DateTime dValue;
            // Tries the current culture first, then the exact invariant yyyy-MM-dd HH:mm:ss form;
            // anything else, null included, yields default(DateTime).
            if (DateTime.TryParse(sValue, out dValue)) return dValue;
            if (DateTime.TryParseExact(sValue, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dValue)) return dValue;
            return default(DateTime);
        }

        public static string isStrNull(object oValue)
        {
            return oValue == null || oValue is DBNull ? "" : oValue.ToString();
        }

        /// <summary>
        /// 服务器当前日期时间，格式 yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static string GetServerDate(int iType)
        {
            // Uses a new ClsCN, so it runs outside any transaction another ClsCN holds, and
            // rewrites the first cell of getdate() in the text form above.
            DataSet ds = new ClsCN().RunProcReturn("select getdate()", "getdate", ref sExeReturnInfo);
            return isDate(ds.Tables[0].Rows[0][0]).ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
