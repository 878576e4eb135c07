// Stand-in for SQL Server (for running the DAL here), not the product's database.
// Splits T-SQL into tokens, batches and statements, and rewrites the few T-SQL forms the DAL
// and sql/schema.sql use into SQLite (@@IDENTITY becomes last_insert_rowid() of the connection).
// String literals ('..' with '' escapes) are never rewritten.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal static class TSql
    {
        public static List<string> SplitBatches(string sScript)
        {
            // Only a line holding GO alone ends a batch. The count form that sqlcmd accepts, such
            // as GO 2, is not recognised here and stays inside the batch text.
            return new List<string>(Regex.Split(sScript, @"^[ \t]*go[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase));
        }

        //词法单元：空白、注释、'字符串'、[名称]、"名称"、词（字母数字 _ @ # $ 及非 ASCII 字符）、单个符号
        public static List<string> Tokenize(string s)
        {
            List<string> oTokens = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c)) { while (j < s.Length && char.IsWhiteSpace(s[j])) j++; }
                else if (c == '-' && j < s.Length && s[j] == '-') { while (j < s.Length && s[j] != '\n') j++; }
                else if (c == '/' && j < s.Length && s[j] == '*') { j = s.IndexOf("*/", j, StringComparison.Ordinal); j = j < 0 ? s.Length : j + 2; }
                else if (c == '\'' || c == '"' || c == '[') { j = QuoteEnd(s, j, c == '[' ? ']' : c); }
                else if (IsWordChar(c)) { while (j < s.Length && IsWordChar(s[j])) j++; }
                oTokens.Add(s.Substring(i, j - i));
                i = j;
            }
            return oTokens;
        }

        private static int QuoteEnd(string s, int j, char cEnd)
        {
            while (j < s.Length)
            {
                if (s[j] != cEnd) j++;
                else if (j + 1 < s.Length && s[j + 1] == cEnd) j += 2;
                else return j + 1;
            }
            return j;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$' || c > 127;
        }

        public static bool IsSpace(string t)
        {
            return t.Length == 0 || char.IsWhiteSpace(t[0]) || t.StartsWith("--") || t.StartsWith("/*");
        }

        public static bool IsString(string t)
        {
            return t.Length > 0 && t[0] == '\'';
        }

        public static string At(List<string> oTokens, int i)
        {
            return i >= 0 && i < oTokens.Count ? oTokens[i] : "";
        }

        public static bool Is(List<string> oTokens, int i, string sWord)
        {
            return string.Equals(At(oTokens, i), sWord, StringComparison.OrdinalIgnoreCase);
        }

        //下一个/上一个有意义的词法单元，没有时为 -1
        public static int Next(List<string> oTokens, int i)
        {
            for (i++; i < oTokens.Count; i++) if (!IsSpace(oTokens[i])) return i;
            return -1;
        }

        public static int Prev(List<string> oTokens, int i)
        {
            for (i--; i >= 0; i--) if (!IsSpace(oTokens[i])) return i;
            return -1;
        }

        //与 i 处 "(" 配对的 ")"
        public static int Match(List<string> oTokens, int i)
        {
            int iDepth = 0;
            for (; i < oTokens.Count; i++)
            {
                if (oTokens[i] == "(") iDepth++;
                else if (oTokens[i] == ")" && --iDepth == 0) return i;
            }
            throw new FormatException("括号不配对");
        }

        //语句以 ; 分隔，或在最外层遇到 select/insert/update/delete/exec/create/drop 时开始新语句；
        //union/all/as 之后的 select、insert 的 select 部分不开始新语句
        public static List<List<string>> SplitStatements(List<string> oTokens)
        {
            List<List<string>> oStatements = new List<List<string>>();
            List<string> oCur = new List<string>();
            int iDepth = 0;
            string sFirst = null, sPrev = null;
            bool bInsertHead = false;
            foreach (string t in oTokens)
            {
                if (IsSpace(t)) { oCur.Add(t); continue; }
                string w = t.ToLowerInvariant();
                bool bStarts = w == "insert" || w == "update" || w == "delete" || w == "exec" || w == "execute" || w == "create" || w == "drop"
                    || (w == "select" && !bInsertHead && sPrev != "union" && sPrev != "all" && sPrev != "except" && sPrev != "intersect" && sPrev != "as");
                if (iDepth == 0 && (w == ";" || (bStarts && sFirst != null)))
                {
                    if (sFirst != null) oStatements.Add(oCur);
                    oCur = new List<string>();
                    sFirst = null;
                    if (w == ";") continue;
                }
                if (t == "(") iDepth++;
                else if (t == ")") iDepth--;
                if (sFirst == null) { sFirst = w; bInsertHead = w == "insert"; }
                else if (iDepth == 0 && (w == "select" || w == "values")) bInsertHead = false;
                sPrev = w;
                oCur.Add(t);
            }
            if (sFirst != null) oStatements.Add(oCur);
            return oStatements;
        }

        //一条语句（非 exec、非 create procedure）译成 SQLite
        public static string Translate(List<string> oSource)
        {
            List<string> t = new List<string>(oSource);
            int iFirst = Next(t, -1);
            // Only inside create table do datetime columns become varchar and identity(seed, step)
            // become autoincrement. Dates are therefore stored as text and compare as strings, and
            // the seed and step are dropped, unlike SQL Server.
            bool bCreateTable = Is(t, iFirst, "create") && Is(t, Next(t, iFirst), "table");
            for (int i = 0; i < t.Count; i++)
            {
                // SQL Server concatenates with + whenever both operands are strings. Here + turns
                // into || only when the token next to it is a string literal, so two string
                // columns or variables joined by + stay an arithmetic + in SQLite.
                int n = Next(t, i), p = Prev(t, i);
                if (Is(t, i, "with") && At(t, n) == "(" && Is(t, Next(t, n), "nolock") && At(t, Next(t, Next(t, n))) == ")")
                    Blank(t, i, Next(t, Next(t, n)));
                else if ((Is(t, i, "varchar") || Is(t, i, "nvarchar")) && At(t, n) == "(" && Is(t, Next(t, n), "max"))
                    Blank(t, n, Match(t, n));
                else if (Is(t, i, "isnull") && At(t, n) == "(")
                    t[i] = "ifnull";
                else if (Is(t, i, "@@identity"))
                    t[i] = "last_insert_rowid()";
                else if (t[i] == "+" && (IsString(At(t, p)) || IsString(At(t, n))))
                    t[i] = "||";
                else if (Is(t, i, "for") && Is(t, n, "xml") && Is(t, Next(t, n), "path"))
                    ForXmlPath(t, i);
                else if (bCreateTable && Is(t, i, "datetime"))
                    t[i] = "varchar";
                else if (bCreateTable && Is(t, i, "identity") && At(t, n) == "(")
                    Identity(t, i);
            }
            iFirst = Next(t, -1);
            int iTop = Next(t, iFirst);
            // Only a top that directly follows the statement's leading select becomes limit. SQL
            // Server also accepts top inside subqueries and after distinct, and both of those pass
            // through unchanged here.
            if (Is(t, iFirst, "select") && Is(t, iTop, "top"))
            {
                int iCount = Next(t, iTop);
                t.Insert(Prev(t, t.Count) + 1, " limit " + At(t, iCount));
                Blank(t, iTop, iCount);
            }
            return string.Concat(t);
        }

        private static void Blank(List<string> t, int iFrom, int iTo)
        {
            for (int i = iFrom; i <= iTo; i++) t[i] = "";
            t[iFrom] = " ";
        }

        //(select X from ... for xml path('')) → (select group_concat(X, '') from ...)
        private static void ForXmlPath(List<string> t, int iFor)
        {
            int iOpen = iFor, iDepth = 0;
            for (; iOpen >= 0; iOpen--)
            {
                if (t[iOpen] == ")") iDepth++;
                else if (t[iOpen] == "(" && iDepth-- == 0) break;
            }
            int iSelect = Next(t, iOpen);
            int iFrom = iSelect;
            iDepth = 0;
            for (; iFrom < iFor; iFrom++)
            {
                if (t[iFrom] == "(") iDepth++;
                else if (t[iFrom] == ")") iDepth--;
                else if (iDepth == 0 && Is(t, iFrom, "from")) break;
            }
            if (iOpen < 0 || !Is(t, iSelect, "select") || iFrom >= iFor) throw new FormatException("不支持的 for xml path 写法");
            t[iSelect] = "select group_concat(";
            t[iFrom] = ", '') from";
            Blank(t, iFor, Match(t, Next(t, Next(t, Next(t, iFor)))));
        }

        //NAME int identity(1,1) [primary key] → NAME integer primary key autoincrement
        private static void Identity(List<string> t, int iIdentity)
        {
            t[Prev(t, iIdentity)] = "integer";
            int iClose = Match(t, Next(t, iIdentity));
            Blank(t, iIdentity, iClose);
            t[iIdentity] = "primary key autoincrement";
            for (int i = Next(t, iClose); i >= 0 && t[i] != "," && t[i] != ")"; i = Next(t, i))
            {
                if (Is(t, i, "primary") && Is(t, Next(t, i), "key")) Blank(t, i, Next(t, i));
            }
        }
    }
}
