/*
 * Holds application-wide static state: the popup position, error logging, integer conversion and
 * lookup tables keyed by CRM type or display duration. UserConfig holds the per-login settings
 * that the API and database layers fill and read, and its crm_type picks the entry in every table
 * keyed by CRM type. Config.exception appends each error to an XML log next to the executable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace crm_cid
{
    public static class Config
    {
        /// <summary>
        /// Screen position for the next caller-ID popup; CID_KT advances intFormY after each popup
        /// it opens.
        /// </summary>
        public static int intFormX { get; set; }
        public static int intFormY { get; set; }

        public static string DbName { get; set; }

        /// <summary>
        /// Appends an entry to err.log in the startup folder. It loads the file as a DataSet, adds
        /// a row to table "log", column "list" (creating both when absent), and writes the whole
        /// file back. StackFrame(1) supplies the calling method and its class, and any failure,
        /// including an unreadable file, is swallowed so logging never throws to the caller.
        /// </summary>
        public static void exception(Exception ee, string strQuery = "")
        {
            try
            {
                StackFrame frame = new StackFrame(1);
                System.Data.DataSet ds = new System.Data.DataSet();
                if (new FileInfo(Application.StartupPath + @"\err.log").Exists)
                {
                    ds.ReadXml(Application.StartupPath + @"\err.log");
                }

                if (!ds.Tables.Contains("log"))
                {
                    ds.Tables.Add("log");
                }

                if (!ds.Tables["log"].Columns.Contains("list"))
                {
                    ds.Tables["log"].Columns.Add("list");
                }

                System.Data.DataRow dr = ds.Tables["log"].NewRow();
                dr["list"] = string.Format("{0}[{1}.{2}]\r\n{3}\r\n{4}", DateTime.Now.ToString(), frame.GetMethod().Name, frame.GetMethod().ReflectedType.Name, strQuery, ee.ToString());

                ds.Tables["log"].Rows.Add(dr);
                ds.WriteXml(Application.StartupPath + @"\err.log");
            }
            catch { }
        }

        /// <summary>
        /// Returns 0 for null or for any value Convert.ToInt32 rejects, e.g. "abc" gives 0 while
        /// "42" gives 42.
        /// </summary>
        public static int ConvertToInt(object str)
        {
            try
            {
                if (str == null)
                {
                    return 0;
                }
                return Convert.ToInt32(str);
            }
            catch
            {
                return 0;
            }
        }

        public static Dictionary<int, string> CrmTypeList = new Dictionary<int, string>()
        {
            { 0, "galdebex(hair.prisaren.example)"},
            { 1, "melredor(shop.lannevel.example)"},
            { 2, "화미주ITC(pos.solderen.example)"}
        };

        /// <summary>
        /// Keys are seconds, and 0 is the option labelled as not used.
        /// </summary>
        public static Dictionary<int, string> ShowCidList = new Dictionary<int, string>()
        {
            {0,"사용안함" },
            {10,"10초" },
            {20,"20초" },
            {30,"30초" },
            {60,"60초" },
            {120,"2분" },
            {300,"5분" },
        };

        public static Dictionary<int, string> CrmUrl = new Dictionary<int, string>()
        {
            { 0, "http://hair.prisaren.example/"},
            { 1, "http://shop.lannevel.example/"},
            { 2, "http://pos.solderen.example/"}
        };
    }

    public static class UserConfig
    {
        /// <summary>
        /// Index into the CRM-type dictionaries (0, 1 or 2); any other value makes those dictionary
        /// lookups throw.
        /// </summary>
        public static int crm_type { get; set; }

        public static string b_code { get; set; } // 지점코드
        public static string b_name { get; set; } // 지점명
        public static string service_id { get; set; } // 직원아이디
        public static string db_name { get; set; }
        public static string user_id { get; set; } // 지점아이디
        public static string user_pass { get; set; } // 지점 비밀번호 

        /// <summary>
        /// Seconds, chosen from the keys of Config.ShowCidList.
        /// </summary>
        public static int ShowCid { get; set; }
        /// <summary>
        /// Caller-ID login id and password; they are filled from the login API or the Branch table
        /// and read by the CID_KT constructor.
        /// </summary>
        public static string cid_user { get; set; } // cid_user
        public static string cid_pass { get; set; } // cid_pass
    }
}
