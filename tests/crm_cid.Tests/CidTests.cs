/*
 * xUnit tests that drive the real forms and CID_KT against a local CidApiServer loaded from
 * data.json, simulating incoming calls by appending lines to KTPCBizX.strCallFile. ApiFixture
 * starts one server for the test class and registers ApiDown for the configured ApiUrl prefix, so
 * a test can flip ApiDown.isDown to make API requests fail. The code under test keeps its state in
 * the static UserConfig, so tests set the fields they rely on themselves. Pump runs the message
 * loop on the test thread, which lets timer-driven call events and pop-ups happen.
 */
using CidApi;
using KTPCBizLib;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace crm_cid.Tests
{
    public class ApiFixture
    {
        /// <summary>
        /// The port is taken from the ApiUrl setting, so the server listens where the application
        /// sends its requests.
        /// </summary>
        public CidApiServer server = new CidApiServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"), new Uri(ConfigurationManager.AppSettings["ApiUrl"]).Port);

        public ApiFixture()
        {
            server.Start();
            // After this call, WebRequest.Create for URLs under ApiUrl goes through ApiDown
            // instead of the default HTTP creator.
            WebRequest.RegisterPrefix(ConfigurationManager.AppSettings["ApiUrl"], new ApiDown());
        }
    }

    // isDown 이면 API 요청을 아무도 듣지 않는 포트로 보내, 서버에 닿지 않는 경우를 만듭니다.
    public class ApiDown : IWebRequestCreate
    {
        /// <summary>
        /// The flag is static and shared by every test, so each test that sets it resets it in a
        /// finally block.
        /// </summary>
        public static bool isDown;

        public WebRequest Create(Uri uri)
        {
            // CreateDefault ignores registered prefixes, so this call does not loop back into
            // ApiDown.
            return WebRequest.CreateDefault(isDown ? new Uri("http://127.0.0.1:9/") : uri);
        }
    }

    public class CidTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture api;

        public CidTests(ApiFixture api)
        {
            this.api = api;
        }

        private static T Find<T>(Form frm, string strName) where T : Control
        {
            // Child controls are searched recursively and the first match is returned. An unknown
            // name yields an empty array, so indexing throws IndexOutOfRangeException.
            return (T)frm.Controls.Find(strName, true)[0];
        }

        private static void Pump(Func<bool> isDone)
        {
            // Pump stops after 10 seconds without failing on its own. A timeout therefore shows up
            // as a failed assertion in the caller.
            DateTime dtEnd = DateTime.Now.AddSeconds(10);
            while (!isDone() && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // 메인 창에서 라온 홍대점(lannevel, 지점코드는 서버 응답에서) 직원으로 로그인
        private static frmMain LoginFromMainWindow()
        {
            frmMain frm = new frmMain();
            frm.Show();
            Find<ComboBox>(frm, "cboCrmType").SelectedValue = 1;
            Find<TextBox>(frm, "txtUserId").Text = "hongdae";
            Find<TextBox>(frm, "txtUserPass").Text = "5678";
            Find<Button>(frm, "btnLogin").PerformClick();
            return frm;
        }

        private static frmCID Ring(string strCaller, string strResult)
        {
            // Counting the open pop-ups first lets Ring recognise a newly opened one. If none
            // opens in time, it returns the last pop-up already open, or null.
            int intOpen = Application.OpenForms.OfType<frmCID>().Count();
            // Each line holds the caller, the callee and the result code, and the callee is the
            // same for every ring.
            File.AppendAllText(KTPCBizX.strCallFile, strCaller + " 02-555-0100 " + strResult + "\n");
            Pump(() => Application.OpenForms.OfType<frmCID>().Count() > intOpen);
            return Application.OpenForms.OfType<frmCID>().LastOrDefault();
        }

        [Fact]
        public void Connect_is_refused_without_kt_password()
        {
            UserConfig.cid_user = "ktgangnam";
            UserConfig.cid_pass = "";
            CID_KT cid = new CID_KT();

            // An empty cid_pass should make Connect fail with state 405, the code KTPCBizX.Login
            // returns for an empty password.
            Assert.False(cid.Connect());
            Assert.Equal("비밀번호 오류_405", cid.strState);
        }

        [Fact]
        public void Login_from_main_window_stores_branch_and_kt_id()
        {
            using (frmMain frm = LoginFromMainWindow())
            {
                Assert.Equal("L001", UserConfig.b_code);
                Assert.Equal("라온 홍대점", UserConfig.b_name);
                Assert.Equal("kthongdae", UserConfig.cid_user);
                Assert.Equal("라온 홍대점 : 접속 요청 성공_200", Find<Label>(frm, "lblState").Text);
                frm.Close();
            }
        }

        [Fact]
        public void Connect_changes_kt_password_monthly_and_server_keeps_it()
        {
            // crm_type is not an argument of CheckLoginUser, so it is set in UserConfig before the
            // call.
            UserConfig.crm_type = 0;
            UserConfig.b_code = "P001";
            UserConfig.user_id = "manager";
            Assert.True(DbApi.CheckLoginUser("P001", "manager", "1234"));
            Assert.Equal("kt0101", UserConfig.cid_pass);

            // 서버에 저장하지 못한 달의 비밀번호는 KT 쪽에서도 되돌립니다.
            StringWriter swOut = new StringWriter();
            TextWriter twOut = Console.Out;
            // Console output is captured because the test can observe the password-change events
            // only through what CID_KT writes there.
            Console.SetOut(swOut);
            CID_KT cidDown = new CID_KT();
            ApiDown.isDown = true;
            try
            {
                cidDown.Connect();
            }
            finally
            {
                // The flag and the console are restored in finally, so a throwing Connect cannot
                // leave later tests with a dead API or a swallowed console.
                ApiDown.isDown = false;
                Console.SetOut(twOut);
                cidDown.Disconnect();
            }
            // Only the final output line is checked. It must show that the last EventChangePasswd
            // carried the earlier password again.
            Assert.EndsWith("Ktbiz_EventChangePasswd:kt0101", swOut.ToString().Trim());

            CID_KT cid = new CID_KT();
            Assert.True(cid.Connect());
            cid.Disconnect();

            // Logging in again reads cid_pass back from the server, which proves the server stored
            // the password sent by the second Connect.
            Assert.True(DbApi.CheckLoginUser("P001", "manager", "1234"));
            // ToString("MM") gives the two-digit month, for example 03 in March.
            Assert.Equal("<KT_PASSWORD_PREFIX>@" + DateTime.Now.ToString("MM"), UserConfig.cid_pass);
        }

        [Fact]
        public void Ringing_call_pops_up_member_or_unregistered()
        {
            using (frmMain frm = LoginFromMainWindow())
            {
                // Result 201 marks a ringing call. The three rings cover a number matching a
                // member, a number matching none, and a ring during an API outage, which must
                // still open a pop-up with the unregistered name.
                frmCID frmMember = Ring("010-9876-5432", "201");
                Assert.Equal("정다은", Find<Label>(frmMember, "lblName").Text);
                Assert.Contains("클리닉  한소라", Find<Label>(frmMember, "lblHistory").Text);

                frmCID frmUnknown = Ring("010-0000-1111", "201");
                Assert.Equal("미등록고객님", Find<Label>(frmUnknown, "lblName").Text);
                Assert.Equal("▪ 미등록 고객님입니다.", Find<Label>(frmUnknown, "lblHistory").Text);

                ApiDown.isDown = true;
                try
                {
                    frmCID frmDown = Ring("010-2222-3333", "201");
                    Assert.Equal("미등록고객님", Find<Label>(frmDown, "lblName").Text);
                    frmDown.Close();
                }
                finally
                {
                    ApiDown.isDown = false;
                }

                frmMember.Close();
                frmUnknown.Close();
                frm.Close();
            }
        }

        [Fact]
        public void Call_result_updates_the_call_log_entry()
        {
            using (frmMain frm = LoginFromMainWindow())
            {
                Ring("010-9876-5432", "201").Close();
                // Last is the entry the server appended for this ring. Keeping the JToken lets
                // Pump watch it change in place.
                var log = api.server.objData["logs"].Last;
                Assert.Equal("201", (string)log["type"]);

                // A second line for the same number with result 200 should update the type of that
                // same entry, and Pump waits until the type is no longer 201.
                File.AppendAllText(KTPCBizX.strCallFile, "010-9876-5432 02-555-0100 200\n");
                Pump(() => (string)log["type"] != "201");
                Assert.Equal("200", (string)log["type"]);
                frm.Close();
            }
        }

        [Fact]
        public void Popup_closes_itself_after_show_time()
        {
            // ShowCid 1 gives a 1000 ms timer, so the pop-up closes and is disposed well inside
            // Pump's 10 seconds. The value is reset to 0 afterwards because UserConfig is shared
            // with other tests.
            UserConfig.ShowCid = 1;
            frmCID frm = new frmCID(new MemberInfo { mb_name = "이수진" });
            frm.Show();
            Pump(() => frm.IsDisposed);
            Assert.True(frm.IsDisposed);
            UserConfig.ShowCid = 0;
        }
    }
}
