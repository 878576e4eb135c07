// Stand-in for SQL Server (for running the DAL here), not the product's database.
// SQL Server functions the DAL uses, as SQLite functions: getdate, len, charindex, stuff.
// (isnull is rewritten to SQLite's ifnull by TSql; substring is SQLite's own.)
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal static class SqlFunctions
    {
        public static void Register()
        {
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
            SqliteFunction.RegisterFunction(typeof(LenFunction));
            SqliteFunction.RegisterFunction(typeof(CharIndexFunction));
            SqliteFunction.RegisterFunction(typeof(StuffFunction));
        }

        public static string Text(object oValue)
        {
            return oValue == null || oValue is DBNull ? null : Convert.ToString(oValue, CultureInfo.InvariantCulture);
        }
    }

    //本地时间，文本 yyyy-MM-dd HH:mm:ss
    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal sealed class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    //字符个数，不计尾部空格
    [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class LenFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string s = SqlFunctions.Text(args[0]);
            return s == null ? (object)DBNull.Value : (long)s.TrimEnd(' ').Length;
        }
    }

    //charindex(find, s)：从 1 起的位置，找不到为 0
    [SqliteFunction(Name = "charindex", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal sealed class CharIndexFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string sFind = SqlFunctions.Text(args[0]), s = SqlFunctions.Text(args[1]);
            if (sFind == null || s == null) return DBNull.Value;
            return sFind == "" ? 0L : (long)(s.IndexOf(sFind, StringComparison.OrdinalIgnoreCase) + 1);
        }
    }

    //stuff(s, start, length, insert)：删去 start 起 length 个字符再插入 insert；start 越界为 null
    [SqliteFunction(Name = "stuff", Arguments = 4, FuncType = FunctionType.Scalar)]
    internal sealed class StuffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string s = SqlFunctions.Text(args[0]);
            if (s == null || args[1] is DBNull || args[2] is DBNull) return DBNull.Value;
            int iStart = Convert.ToInt32(args[1]), iLength = Convert.ToInt32(args[2]);
            if (iStart < 1 || iStart > s.Length || iLength < 0) return DBNull.Value;
            return s.Remove(iStart - 1, Math.Min(iLength, s.Length - iStart + 1)).Insert(iStart - 1, SqlFunctions.Text(args[3]) ?? "");
        }
    }
}
