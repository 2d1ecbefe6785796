/*
 * Gives direct MySQL access for the same jobs as DbApi: employee login, branch caller-ID
 * credentials, caller lookup with recent history, and call-log updates. All methods share one
 * connection and one command. The constructor builds three connection profiles keyed by CRM type
 * and opens the one for UserConfig.crm_type. Each query clears the command's parameters and
 * replaces its text, so calls must run one at a time. ChangePasswd, GetUserInfoByPhoneNum,
 * UpdateCIDCallResult and an unmatched CheckLoginUser close the connection, so a later query needs
 * DbConnect first.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace crm_cid
{
    public class DbMysql : IDisposable
    {
        private MySqlConnection connection;
        private MySqlCommand command;
        private MySqlDataAdapter adapter;
        private bool disposedValue;

        /// <summary>
        /// Connection profiles keyed by CRM type; DbConnect reads the profile for
        /// UserConfig.crm_type and may overwrite its DbName.
        /// </summary>
        public Dictionary<int, DbConnection> dbConnections = new Dictionary<int, DbConnection>();

        public DbMysql()
        {
            DbConnection connForType0 = new DbConnection();
            connForType0.ServerIP = "203.0.113.10";
            connForType0.DbUser = "crm_user";
            connForType0.DbPass = "<DB_PASSWORD>";
            // An empty db_name falls back to the default home database.
            connForType0.DbName = (UserConfig.db_name == "" ? "prisaren_home" : UserConfig.db_name) ;
            connForType0.DbPort = "3306";

            dbConnections.Add(0, connForType0);

            DbConnection connForType1 = new DbConnection();
            connForType1.ServerIP = "ec2.dorvenia.example";
            connForType1.DbUser = "crm_user";
            connForType1.DbPass = "<DB_PASSWORD>";
            connForType1.DbName = "crm_00designer";
            connForType1.DbPort = "3306";

            dbConnections.Add(1, connForType1);

            DbConnection connForItc = new DbConnection();
            connForItc.ServerIP = "rds.galraro.example";
            connForItc.DbUser = "crm";
            connForItc.DbPass = "<DB_PASSWORD>";
            connForItc.DbName = "crm_solderen";
            connForItc.DbPort = "3306";

            dbConnections.Add(2, connForItc);

            DbConnect();
        }

        /// <summary>
        /// Builds the connection string from the profile for the current CRM type and opens it. A
        /// non-empty dbName is stored into the profile, so later reconnects use it as well. The
        /// connection field is replaced on every call, but a fresh command is bound to it only when
        /// opening succeeds; on failure the error is logged and the result is false.
        /// </summary>
        public bool DbConnect(string dbName = "")
        {
            DbConnection conn = dbConnections[UserConfig.crm_type];

            if (dbName != "")
            {
                conn.DbName = dbName;
            }

            string strConn = string.Format("Server={0};uid={1};database={2};port={3};pwd={4};Allow Zero Datetime=true;"
                                , conn.ServerIP, conn.DbUser, conn.DbName, conn.DbPort, conn.DbPass);
            connection = new MySqlConnection(strConn);
            try
            {
                connection.Open();
                command = new MySqlCommand();
                command.Connection = connection;

                return true;
            }
            catch (Exception ex)
            {
                Config.exception(ex, new StackFrame(1, true).GetMethod().Name);
            }
            return false;
        }

        /// <summary>
        /// Checks that exactly one employee matches the id and the MySQL password() hash of the
        /// password, then stores that employee's branch code in UserConfig.b_code. The connection
        /// stays open after a success or an exception, but is closed when no single match is found.
        /// </summary>
        public bool CheckLoginUser(string strBcode, string strId, string strPass)
        {
            if (connection.State != ConnectionState.Open) return false;

            try
            {
                switch (UserConfig.crm_type)
                {
                    case 0:
                        // Type 0 first maps the configured name to a tenant database: removing
                        // "crm_" and "_1" gives parents_id, e.g. "crm_abc_1" gives "abc". The
                        // stored db_name then replaces UserConfig.db_name. Reconnecting to that
                        // database creates a new command, so the login query is set on the new
                        // one.
                        command.Parameters.Clear();
                        command.CommandText = "SELECT db_name FROM prisaren_home.tbl_pay_month WHERE parents_id=@parents_id;";
                        command.Parameters.AddWithValue("@parents_id", UserConfig.db_name.Replace("crm_","").Replace("_1",""));
                        UserConfig.db_name = command.ExecuteScalar().ToString();
                        connection.Close();
                        DbConnect(UserConfig.db_name);

                        // The database name goes into the SQL text itself, with backticks doubled
                        // so it stays one quoted identifier.
                        command.CommandText = string.Format("SELECT count(emp_id) FROM `{0}`.Employee WHERE emp_id=@emp_id AND emp_pw=password(@emp_pw);"
                                                            , UserConfig.db_name.Replace("`", "``"));
                        break;
                    case 1:
                        command.CommandText = "SELECT count(emp_id) FROM Employee WHERE emp_id=@emp_id AND emp_pw=password(@emp_pw);";
                        break;
                    case 2:
                        command.CommandText = "SELECT count(emp_id) FROM Employee WHERE b_code=@b_code AND emp_id=@emp_id AND emp_pw=password(@emp_pw);";
                        break;

                }

                // All three parameters are added for every type, even though only the type 2 query
                // uses @b_code.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@b_code", strBcode);
                command.Parameters.AddWithValue("@emp_id", strId);
                command.Parameters.AddWithValue("@emp_pw", strPass);

                // A count of exactly "1" is required, so zero or duplicate matches fail. For type
                // 2 the branch-code lookup is also narrowed to the given branch.
                if (command.ExecuteScalar().ToString() == "1")
                {
                    command.CommandText = "SELECT b_code FROM Employee WHERE emp_id=@emp_id" + (UserConfig.crm_type == 2 ? " AND b_code=@b_code" : "");
                    UserConfig.b_code = command.ExecuteScalar().ToString();

                    return true;
                }

            }
            catch (Exception ex)
            {
                Config.exception(ex, new StackFrame(1, true).GetMethod().Name);
                return false;
            }

            connection.Close();

            return false;
        }

        /// <summary>
        /// Writes the caller-ID password to the Branch row of the current branch and closes the
        /// connection in both outcomes; it returns false after logging if the update throws.
        /// </summary>
        public bool ChangePasswd(string strPassNow)
        {
            try
            {
                //비밀번호변경
                command.Parameters.Clear();
                command.CommandText = "UPDATE Branch SET KTapi_PASSWD=@passwd WHERE b_code=@b_code";
                command.Parameters.AddWithValue("@passwd", strPassNow);
                command.Parameters.AddWithValue("@b_code", UserConfig.b_code);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Config.exception(ex, "");
                connection.Close();
                return false;
            }

            connection.Close();
            return true;
        }

        /// <summary>
        /// Loads the branch name and caller-ID credentials into UserConfig. With several matching
        /// rows the last row read wins, and a read error keeps whatever was set so far. The
        /// connection is left open.
        /// </summary>
        public void GetCIDInfo()
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT b_name, KTapi_ID, KTapi_PASSWD FROM Branch WHERE b_code=@b_code";
            command.Parameters.AddWithValue("@b_code", UserConfig.b_code);
            MySqlDataReader Rd = command.ExecuteReader();

            try
            {
                while (Rd.Read())
                {
                    UserConfig.b_name = Rd.GetString("b_name");
                    UserConfig.cid_user = Rd.GetString("KTapi_ID");
                    UserConfig.cid_pass = Rd.GetString("KTapi_PASSWD");
                }
            }
            catch { }
            Rd.Close();
        }

        /// <summary>
        /// Matches the caller against both the tel and phone numbers, with dashes removed on both
        /// sides. It fills a MemberInfo from the first row, adds the history text and inserts a
        /// type 201 row into log_KT, then closes the connection.
        /// </summary>
        public MemberInfo GetUserInfoByPhoneNum(string strCidNumber)
        {
            strCidNumber = strCidNumber.Replace("-", "");
            MemberInfo mInfo = new MemberInfo();
            mInfo.u_num = mInfo.o_num = "0";

            if (UserConfig.crm_type == 1)
            {
                // Type 1 joins members to this branch's sales (priority 1) and designer links
                // (priority 5), orders by priority and then newest date, and groups the result per
                // member number.
                command.CommandText = @"
       SELECT * FROM (SELECT mem.o_num AS num , Member.mb_name, Member.mb_tel, Member.mb_phone, mem.u_num, reg_date FROM Member 
       INNER JOIN(
           SELECT 1 AS important, o_num, u_num, bsdate AS reg_date from BuySell WHERE b_code=@b_code
                 UNION ALL
        SELECT 5 AS important, o_num, u_num, reg_date AS reg_date from Member_designer_link WHERE b_code=@b_code
     ) AS mem ON Member.num = mem.o_num WHERE ( REPLACE(mb_tel,'-','') = @cid or REPLACE(mb_phone,'-','') = @cid )
   ORDER BY important ASC, reg_date DESC) aa GROUP BY num;";

            }
            else
            {
                // Other types list members of this branch first (mbcode 0), then all others, with
                // names in descending order.
                command.CommandText = @"select *,IF(b_code=@b_code,0,1) AS mbcode from Member where 1 = 1 AND ( REPLACE(mb_tel,'-','') = @cid or REPLACE(mb_phone,'-','') = @cid )  order by mbcode, mb_name DESC";
            }

            command.Parameters.Clear();
            command.Parameters.AddWithValue("@cid", strCidNumber);
            command.Parameters.AddWithValue("@b_code", UserConfig.b_code);

            MySqlDataReader Rd = command.ExecuteReader();

            if (!Rd.HasRows)
            {
                // Unregistered placeholder; its o_num of "0" also skips the history lookup below.
                mInfo.o_num = "0";
                mInfo.mb_name = "미등록고객님";
                mInfo.mb_phone = strCidNumber;
                mInfo.u_num = "0";
                mInfo.reg_date = "";
                mInfo.user_history = "▪ 미등록 고객님입니다.";
            }
            else
            {
                try
                {
                    int i = 0;
                    while (Rd.Read())
                    {
                        // Only the first row fills the record; the remaining rows are only
                        // counted.
                        if (i == 0)
                        {
                            mInfo.o_num = Rd["num"].ToString();
                            mInfo.mb_name = Rd["mb_name"].ToString();
                            mInfo.mb_phone = Rd["mb_phone"].ToString();
                            mInfo.u_num = Rd["u_num"].ToString();
                            if (UserConfig.crm_type == 1)
                            {
                                mInfo.reg_date = Rd["reg_date"].ToString();
                            }
                            else
                            {
                                // Rows for types other than 1 carry the registration time in
                                // mb_datetime.
                                mInfo.reg_date = Rd["mb_datetime"].ToString();
                            }
                        }
                        i++;
                    }
                    // Extra matches are noted after the name, e.g. three rows append " 외2명" to the
                    // first member's name.
                    if (i > 1)
                    {
                        mInfo.mb_name += " 외" + (i - 1) + "명";
                    }
                }
                catch (Exception ex)
                {
                    Config.exception(ex, "");
                    MessageBox.Show("고객정보를 가져오지 못했습니다._" + ex.Message);
                }
            }
            Rd.Close();

            if (mInfo.o_num != "" && mInfo.o_num != "0")
            {
                mInfo.user_history = GetUserHistoryByNum(mInfo.o_num);
            }

            command.Parameters.Clear();
            // Each lookup is logged with the phone as the message and type 201.
            // UpdateCIDCallResult later finds this row by branch, message and that type.
            command.CommandText = @"Insert INTO log_KT SET
								b_code=@b_code,
								emp_id=@emp_id,
								message=@message,
								type=@type,
								o_num=@o_num,
								u_num=@u_num
                    ";
            command.Parameters.AddWithValue("@b_code", UserConfig.b_code);
            command.Parameters.AddWithValue("@emp_id", UserConfig.user_id);
            command.Parameters.AddWithValue("@message", mInfo.mb_phone);
            command.Parameters.AddWithValue("@type", "201");
            command.Parameters.AddWithValue("@o_num", mInfo.o_num);
            command.Parameters.AddWithValue("@u_num", mInfo.u_num);
            command.ExecuteNonQuery();

            connection.Close();

            return mInfo;
        }

        /// <summary>
        /// Builds the history text for a member from the two newest completed sales (status '4') at
        /// this branch, joined with the product category and the selling employee's branch. The
        /// adapter uses the shared command, so the command's previous text and parameters are
        /// replaced.
        /// </summary>
        public string GetUserHistoryByNum(string strOnum)
        {
            string strResult = "";
            adapter = new MySqlDataAdapter();
            adapter.SelectCommand = command;
            DataTable dt = new DataTable("History");
            command.Parameters.Clear();
            command.CommandText = @"
SELECT u_num, p_num, p_name, pc_name, emp.b_name AS emp_b_name, emp.b_code AS emp_b_code, emp_name, bsdate, sub_type, pp_p_num FROM (select bsp.u_num,bsp.p_num,bsp.bsdate,bsp.sub_type,bsp.pp_p_num from BuySell_products AS bsp 
				INNER JOIN BuySell AS bs ON bs.keyindex=bsp.keyindex AND bs.b_code=bsp.b_code 
				where bs.status = '4' AND bsp.b_code = @b_code and bsp.o_num = @o_num  order by bsp.keyindex desc limit 2) AS user_history 
LEFT OUTER JOIN (SELECT a.num, a.p_name, b.pc_name FROM Products a join Product_category b on a.pc_num = b.num) AS prod ON  prod.num=user_history.p_num
LEFT OUTER JOIN (SELECT emp.num,emp.b_code, br.b_name, emp_name FROM Employee as emp INNER JOIN Branch as br ON emp.b_code=br.b_code ) AS emp ON emp.num = user_history.u_num;
";
            command.Parameters.AddWithValue("@b_code", UserConfig.b_code);
            command.Parameters.AddWithValue("@o_num", strOnum);
            adapter.Fill(dt);

            foreach (DataRow row in dt.Rows)
            {
                // Package-use lines (sub_type "4") relabel the category, and when pp_p_num is
                // positive the package product's name is appended after " > ".
                if (row["sub_type"].ToString() == "4")
                {
                    row["pc_name"] = "패키지 사용";
                    if (Convert.ToInt32(row["pp_p_num"].ToString()) > 0)
                    {
                        command.Parameters.Clear();
                        command.CommandText = "select p_name from Products where num=@pp_p_num";
                        command.Parameters.AddWithValue("@pp_p_num", row["pp_p_num"]?.ToString());
                        row["p_name"] = row["p_name"]?.ToString() + " > " + command.ExecuteScalar()?.ToString();
                    }
                }

                if (strResult != "")
                {
                    strResult += string.Format("\r\n");
                }
                // Line format is a bullet, the date and category > product, then the employee name
                // for this branch or the other branch's name.
                strResult += string.Format("▪ {0}  {1} > {2}   {3}", Convert.ToDateTime(row["bsdate"].ToString()).ToString("yyyy-MM-dd"), row["pc_name"], row["p_name"], (UserConfig.b_code != row["emp_b_code"].ToString() ? row["emp_b_name"].ToString() : row["emp_name"].ToString()));
            }

            // When there are no rows, the method returns the no-recent-history message instead of
            // an empty string.
            if (dt == null || dt.Rows.Count == 0)
            {
                return "▪ 최근 시술내역이 없습니다.";
            }

            return strResult;
        }

        /// <summary>
        /// Finds the newest type '201' log row for this branch and caller and sets its type to
        /// strType. A missing row or any error is swallowed, and the connection is closed in every
        /// case.
        /// </summary>
        public void UpdateCIDCallResult(string strCaller, string strType)
        {
            command.Parameters.Clear();
            command.CommandText = @"SELECT num FROM log_KT WHERE  b_code = @b_code and message = @message AND type='201' ORDER BY log_date DESC LIMIT 1;";
            command.Parameters.AddWithValue("@b_code", UserConfig.b_code);
            command.Parameters.AddWithValue("@message", strCaller);

            try
            {
                string strNum = command.ExecuteScalar().ToString();

                command.Parameters.Clear();
                command.CommandText = "UPDATE log_KT SET type=@type WHERE b_code=@b_code and num=@num";
                command.Parameters.AddWithValue("@type", strType);
                command.Parameters.AddWithValue("@num", strNum);
                command.Parameters.AddWithValue("@b_code", UserConfig.b_code);
                command.ExecuteNonQuery();

            }
            catch
            {

            }
            connection.Close();
        }


        #region IDisposable Support
        /// <summary>
        /// Standard dispose pattern: disposedValue makes repeat calls do nothing, and the adapter,
        /// command and connection are released only when called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    adapter?.Dispose();
                    command?.Dispose();
                    connection?.Dispose();
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Plain settings for one server; the port is kept as a string and inserted as is into the
    /// connection string.
    /// </summary>
    public class DbConnection
    {
        public string ServerIP { get; set; }

        public string DbUser { get; set; }

        public string DbName { get; set; }

        public string DbPass { get; set; }

        public string DbPort { get; set; }
    }
}
