// 대역(stand-in): CRM의 JSON API 서버(https://lannevel.example/json/cid_api.php)를 대신하는 작은 서버입니다.
// 127.0.0.1 에서만 HttpListener 로 POST 된 JSON 을 받아, 데이터 파일의 지점·직원·고객·시술내역으로 UTF-8 JSON 을 답합니다.
// 바뀐 KT 비밀번호와 통화 기록은 메모리에만 둡니다.
// 실행: mono CidApi.exe [데이터 파일, 기본 data.json] [포트, 기본 8750]
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace CidApi
{
    public class CidApiServer
    {
        public JObject objData;
        private HttpListener listener = new HttpListener();

        public CidApiServer(string strDataPath, int intPort)
        {
            objData = JObject.Parse(File.ReadAllText(strDataPath, Encoding.UTF8));
            listener.Prefixes.Add("http://127.0.0.1:" + intPort + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                string strRequest = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject objResult;
                try
                {
                    objResult = Answer(JObject.Parse(strRequest));
                }
                catch (Exception ex)
                {
                    objResult = Error("요청을 처리하지 못했습니다: " + ex.Message);
                }

                string strResult = objResult.ToString(Formatting.None);
                Console.WriteLine("요청: " + strRequest + "\n응답: " + strResult);
                byte[] arrBody = Encoding.UTF8.GetBytes(strResult);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(arrBody, 0, arrBody.Length);
                context.Response.Close();
            }
        }

        private JObject Answer(JObject objRequest)
        {
            string strType = (string)objRequest["str_type"];
            string strBcode = (string)objRequest["b_code"] ?? "";
            var branches = objData["branches"].Children<JObject>()
                .Where(b => (string)b["crm_type"] == (string)objRequest["crm_type"] && (strBcode == "" || (string)b["b_code"] == strBcode));

            if (strType == "login_info")
            {
                JObject objLogin = branches.FirstOrDefault(b => b["employees"].Any(emp => (string)emp["emp_id"] == (string)objRequest["str_id"] && (string)emp["emp_pw"] == (string)objRequest["str_pass"]));
                if (objLogin == null) return Error("지점코드, 아이디 또는 비밀번호가 맞지 않습니다.");

                JObject objKt = new JObject { { "b_code", objLogin["b_code"] }, { "b_name", objLogin["b_name"] }, { "kt_id", objLogin["kt_id"] }, { "kt_passwd", objLogin["kt_passwd"] } };
                return new JObject { { "result_code", "success" }, { "result_ktdata", new JArray(objKt) } };
            }

            JObject objBranch = strBcode == "" ? null : branches.FirstOrDefault();
            if (objBranch == null) return Error("지점을 찾을 수 없습니다.");

            switch (strType)
            {
                case "pass_change":
                    objBranch["kt_passwd"] = objRequest["str_pass"];
                    return new JObject { { "result_code", "success" } };
                case "user_info":
                    string strNumber = (string)objRequest["cid_number"];
                    JArray arrMember = new JArray(objBranch["members"].Where(m => ((string)m["mb_phone"]).Replace("-", "") == strNumber));
                    string strOnum = arrMember.Count > 0 ? (string)arrMember[0]["o_num"] : "0";
                    JArray arrHistory = new JArray(objBranch["history"].Where(h => (string)h["o_num"] == strOnum).OrderByDescending(h => (string)h["bsdate"]).Take(2));

                    JArray arrLog = (JArray)objData["logs"];
                    string strLogNum = (arrLog.Count + 1).ToString();
                    arrLog.Add(new JObject { { "num", strLogNum }, { "b_code", strBcode }, { "emp_id", objRequest["emp_id"] }, { "message", strNumber }, { "type", objRequest["type"] }, { "o_num", strOnum }, { "u_num", arrMember.Count > 0 ? arrMember[0]["u_num"] : "0" } });
                    return new JObject { { "result_code", "success" }, { "result_info", arrMember }, { "result_data", arrHistory }, { "log_num", strLogNum } };
                case "log_update":
                    JObject objLog = objData["logs"].Children<JObject>().FirstOrDefault(l => (string)l["b_code"] == strBcode && (string)l["num"] == (string)objRequest["num"]);
                    if (objLog == null) return Error("통화 기록을 찾을 수 없습니다.");

                    objLog["type"] = objRequest["type"];
                    return new JObject { { "result_code", "success" } };
                default:
                    return Error("알 수 없는 요청입니다: " + strType);
            }
        }

        private static JObject Error(string strMessage)
        {
            return new JObject { { "result_code", "error" }, { "message", strMessage } };
        }

        static void Main(string[] args)
        {
            string strDataPath = args.Length > 0 ? args[0] : "data.json";
            int intPort = args.Length > 1 ? Convert.ToInt32(args[1]) : 8750;

            new CidApiServer(strDataPath, intPort).Start();
            Console.WriteLine("CRM API 대역 서버: http://127.0.0.1:" + intPort + "/ (" + strDataPath + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
