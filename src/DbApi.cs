/*
 * Talks to the CRM's JSON web API. Every public call builds a JObject holding crm_type (taken from
 * ApiCrmType by UserConfig.crm_type), a str_type naming the operation, and branch fields, then
 * sends it through CallAPItoJSON. That method posts the object and returns the parsed reply or
 * null, and each caller branches on result_code, showing "message" in a message box on "error".
 * Login fills UserConfig with branch and caller-ID credentials, GetUserInfoByPhoneNum builds the
 * popup's MemberInfo and carries the server's log_num, and UpdateCIDCallResult later posts a
 * call's outcome against that log_num.
 */
using KTPCBizLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace crm_cid
{
    public static class DbApi
    {
        /// <summary>
        /// API names for each CRM type; the keys must match the values of UserConfig.crm_type.
        /// </summary>
        public static readonly Dictionary<int, string> ApiCrmType = new Dictionary<int, string>()
        {
            { 0, "prisaren"},
            { 1, "lannevel"},
            { 2, "itc"}
        };

        /// <summary>
        /// Returns true only on "success" with a non-empty result_ktdata whose first element is an
        /// object. That element sets the branch name and caller-ID credentials, and missing keys
        /// become empty strings.
        /// </summary>
        public static bool CheckLoginUser(string strBcode, string strId, string strPass)
        {
            JObject obj = new JObject();
            obj.Add("crm_type", ApiCrmType[UserConfig.crm_type]);
            obj.Add("str_type", "login_info");
            obj.Add("b_code", strBcode);
            obj.Add("str_id", strId);
            obj.Add("str_pass", strPass);


            JToken result = CallAPItoJSON(obj);
            if (result == null) return false;

            switch (result["result_code"].ToString())
            {
                case "success":
                    var ktdataArray = (JArray)result["result_ktdata"];
                    if (ktdataArray.Count > 0)
                    {
                        if (ktdataArray[0] is JObject objKtdata)
                        {
                            // Only CRM type 1 takes the branch code from the reply; other types
                            // keep the value already in UserConfig.b_code.
                            if (UserConfig.crm_type == 1)
                            {
                                UserConfig.b_code = objKtdata.ContainsKey("b_code") ? objKtdata["b_code"].ToString() : "";
                            }
                            UserConfig.b_name = objKtdata.ContainsKey("b_name") ? objKtdata["b_name"].ToString() : "";

                            UserConfig.cid_user = objKtdata.ContainsKey("kt_id") ? objKtdata["kt_id"].ToString() : "";
                            UserConfig.cid_pass = objKtdata.ContainsKey("kt_passwd") ? objKtdata["kt_passwd"].ToString() : "";

                            return true;
                        }
                    }
                    return false;
                case "error":
                    MessageBox.Show(result["message"].ToString());
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Saves a new caller-ID password for the branch on the server; the result is true only
        /// when result_code is "success".
        /// </summary>
        public static bool KTPasswordChange(string strBcode, string strPass)
        {
            JObject obj = new JObject();
            obj.Add("crm_type", ApiCrmType[UserConfig.crm_type]);
            obj.Add("str_type", "pass_change");
            obj.Add("b_code", strBcode);
            obj.Add("str_pass", strPass);
            obj.Add("emp_id", UserConfig.user_id);
            JToken result = CallAPItoJSON(obj);
            if (result == null) return false;

            switch (result["result_code"].ToString())
            {
                case "success":
                    return true;
                case "error":
                    MessageBox.Show(result["message"].ToString());
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Posts the JSON to the ApiUrl app setting, or to the built-in URL when that setting is
        /// unset, and returns the parsed body for HTTP 200 or 400. A 400 response arrives as a
        /// WebException, so its body is read in the catch block. Other error statuses, an empty
        /// body or invalid JSON give null, and other exceptions are shown in a message box and also
        /// end in null.
        /// </summary>
        private static JToken CallAPItoJSON(JObject objData)
        {
            string result = string.Empty;
            HttpStatusCode resultCode = HttpStatusCode.NotFound;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["ApiUrl"] ?? "https://lannevel.example/json/cid_api.php");

            request.Method = "POST";
            request.ContentType = "application/json";
            string data = JsonConvert.SerializeObject(objData);

            try
            {
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(data);
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // ProcessResponse sets resultCode and result. If no response is read, resultCode
                // stays NotFound, which the final switch turns into null.
                ProcessResponse(ref response, out resultCode, out result);
                response.Close();
            }
            catch (WebException ex)
            {
                HttpWebResponse errorResponse = (HttpWebResponse)ex.Response;

                if (errorResponse?.StatusCode == HttpStatusCode.BadRequest)
                {
                    ProcessResponse(ref errorResponse, out resultCode, out result);
                }
                errorResponse?.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            if (string.IsNullOrEmpty(result))
            {
                return null;
            }


            JObject resultJson;
            try
            {
                resultJson = JObject.Parse(result);
            }
            catch (JsonReaderException)
            {
                return null;
            }

            switch (resultCode)
            {
                case HttpStatusCode.OK:
                    {
                        return resultJson;
                    }
                case HttpStatusCode.BadRequest:
                    {
                        return resultJson;
                    }
                default:
                    {
                        break;
                    }
            }

            return null;
        }

        /// <summary>
        /// Reads the whole response body as text. On a read failure result is null and the error is
        /// shown, while status still holds the response code.
        /// </summary>
        private static void ProcessResponse(ref HttpWebResponse response, out HttpStatusCode status, out string result)
        {
            status = response.StatusCode;
            try
            {
                using (Stream readerStream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(readerStream))
                    {
                        result = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                MessageBox.Show("API 호출결과 Stream Reader 에러" + ex.ToString());
            }
        }

        /// <summary>
        /// Looks up the caller by number with dashes removed, e.g. "02-123-4567" becomes
        /// "021234567"; the returned MemberInfo is not null.
        /// </summary>
        public static MemberInfo GetUserInfoByPhoneNum(string strCidNumber)
        {
            strCidNumber = strCidNumber.Replace("-", "");

            JObject obj = new JObject();
            obj.Add("crm_type", ApiCrmType[UserConfig.crm_type]);
            obj.Add("str_type", "user_info");
            obj.Add("b_code", UserConfig.b_code);
            obj.Add("cid_number", strCidNumber);
            obj.Add("type", "201");
            obj.Add("emp_id", UserConfig.user_id);
            JToken result = CallAPItoJSON(obj);

            MemberInfo mInfo = new MemberInfo();
            // Both numbers start at "0", and if nothing overwrites them the caller is treated as
            // unregistered below.
            mInfo.u_num = mInfo.o_num = "0";

            // A null reply short-circuits the whole expression to null and falls to default, which
            // leads to the unregistered placeholder.
            switch (result?["result_code"].ToString())
            {
                case "success":
                    var resultInfo = (JArray)result["result_info"];
                    if (resultInfo.Count > 0)
                    {
                        // With several matches each one overwrites the previous, so the last
                        // element wins.
                        foreach (JObject infoObj in resultInfo)
                        {
                            mInfo.o_num = infoObj["o_num"].ToString();
                            mInfo.mb_name = infoObj["mb_name"].ToString();
                            mInfo.mb_phone = infoObj["mb_phone"].ToString();
                            mInfo.u_num = infoObj["u_num"].ToString();
                            mInfo.reg_date = infoObj["reg_date"].ToString();
                        }
                    }

                    var resultData = (JArray)result["result_data"];
                    if (resultData.Count > 0)
                    {
                        foreach (JObject infoObj in resultData)
                        {
                            if (!string.IsNullOrEmpty(mInfo.user_history))
                            {
                                mInfo.user_history += string.Format("\r\n");
                            }
                            // Each history line holds a bullet, a yyyy-MM-dd date and the product
                            // name, then the employee name when the sale was at this branch or the
                            // other branch's name otherwise; lines are joined by CRLF.
                            mInfo.user_history += string.Format("▪ {0}  {1}  {2}", Convert.ToDateTime(infoObj["bsdate"].ToString()).ToString("yyyy-MM-dd"), infoObj["p_name"], (UserConfig.b_code != infoObj["emp_b_code"].ToString() ? infoObj["emp_b_name"].ToString() : infoObj["emp_name"].ToString()));
                        }
                    }
                    else
                    {
                        mInfo.user_history = "▪ 최근 시술내역이 없습니다.";
                    }

                    // log_num identifies the server's call-log entry; CID_KT passes it to
                    // UpdateCIDCallResult for later results of this call.
                    if (result["log_num"] != null)
                    {
                        mInfo.log_num = result["log_num"].ToString();
                    }
                    break;
                case "error":
                    MessageBox.Show(result["message"].ToString());
                    break;
                default:
                    break;
            }

            // Placeholder for callers that were not found: an unregistered-customer name, the
            // stripped number as the phone and no history.
            if (mInfo.u_num == "0" && mInfo.o_num == "0")
            {
                mInfo.o_num = "0";
                mInfo.mb_name = "미등록고객님";
                mInfo.mb_phone = strCidNumber;
                mInfo.u_num = "0";
                mInfo.reg_date = "";
                mInfo.user_history = "▪ 미등록 고객님입니다.";
            }
            Console.WriteLine(mInfo.ToLogString());
            return mInfo;
        }

        /// <summary>
        /// Posts a call's result type against a log number; the reply is not read.
        /// </summary>
        public static void UpdateCIDCallResult(string strCaller, string strType, string strLogNum)
        {
            JObject obj = new JObject();
            obj.Add("crm_type", ApiCrmType[UserConfig.crm_type]);
            obj.Add("str_type", "log_update");
            obj.Add("b_code", UserConfig.b_code);
            obj.Add("type", strType);
            obj.Add("num", strLogNum);
            
            CallAPItoJSON(obj);
        }

    }

    /// <summary>
    /// Caller record shown by frmCID; every field is a string, including the numeric ids.
    /// </summary>
    public class MemberInfo
    {
        public string callee { get; set; }
        public string o_num { get; set; }
        public string mb_name { get; set; }
        public string mb_phone { get; set; }
        public string u_num { get; set; }
        public string reg_date { get; set; }
        public string log_num { get; set; }
        public string user_history { get; set; }

        public override string ToString()
        {
            return string.Format("o_num = {0},\r\nmb_name = {1},\r\nmb_phone = {2},\r\nu_num = {3},\r\nreg_date = {4},\r\nuser_history = {5},\r\ncallee = {6}\r\n", o_num, mb_name, mb_phone, u_num, reg_date, user_history, callee);
        }

        /// <summary>
        /// Single-line form prefixed with the current time, written to the console after each API
        /// lookup.
        /// </summary>
        public string ToLogString()
        {
            return string.Format("[{7}] o_num = {0}, mb_name = {1}, mb_phone = {2}, u_num = {3}, reg_date = {4}, user_history = {5}, callee = {6}", o_num, mb_name, mb_phone, u_num, reg_date, user_history, callee, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
