/*
 * Wraps a KTPCBizX caller-ID client. The constructor takes login credentials from UserConfig and
 * subscribes to the client's connect, password-change and caller-ID events. Connect logs in and
 * may rotate the password to a month-based value, recording it on the server through DbApi.
 * Incoming caller-ID events drive the rest: a result of "201" looks up the caller with DbApi and
 * opens a frmCID popup placed down the screen, and later results for that call update the call log
 * using the MemberInfo kept from the lookup. strLoginResult turns numeric codes into log text and
 * sets isConnect on code 200.
 */
using KTPCBizLib;
using System;
using System.Windows.Forms;

namespace crm_cid
{
    public class CID_KT
    {
        private string strCidID;
        /// <summary>
        /// Current client password; it is replaced only after both the client and the server accept
        /// a rotated password.
        /// </summary>
        private string strPass;
        public string strState;

        /// <summary>
        /// Member found by the most recent "201" event; later results for the call reuse its phone
        /// and log number.
        /// </summary>
        private MemberInfo mInfo;
        private KTPCBizLib.KTPCBizX ktbiz;

        /// <summary>
        /// Set to true by strLoginResult whenever it receives 200, including codes passed from
        /// events; nothing here sets it back to false.
        /// </summary>
        public bool isConnect = false;

        public CID_KT()
        {
            strCidID = UserConfig.cid_user;
            strPass = UserConfig.cid_pass;

            ktbiz = new KTPCBizLib.KTPCBizX();
            ktbiz.EventConnect += Ktbiz_EventConnect;
            ktbiz.EventChangePasswd += Ktbiz_EventChangePasswd;
            ktbiz.EventCID += Ktbiz_EventCID;
        }

        /// <summary>
        /// Returns true whenever the login code is 200, whether or not the password rotation
        /// succeeds.
        /// </summary>
        public bool Connect()
        {
            int intResult = ktbiz.Login(1, "<KT_API_KEY>", strCidID, strPass);
            strState = strLoginResult(intResult);
            Console.WriteLine(strLoginResult(intResult));

            if (intResult == 200)
            {
                // The rotation target is the prefix plus "@" and the two-digit current month, so
                // in March it ends in "@03". Because an equal password skips the change, rotation
                // runs at most once a month.
                string strMonthPass = "<KT_PASSWORD_PREFIX>@" + DateTime.Now.ToString("MM");
                if (strPass != strMonthPass && ktbiz.PasswdChange(strPass, strMonthPass) == 200)
                {
                    // The server copy is updated only after the client accepts the change. If the
                    // server refuses, the client is switched back so both sides keep the old
                    // password.
                    if (DbApi.KTPasswordChange(UserConfig.b_code, strMonthPass))
                    {
                        strPass = strMonthPass;
                    }
                    else
                    {
                        ktbiz.PasswdChange(strMonthPass, strPass);
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Switches the client password between two fixed values and shows the numeric result code
        /// in a message box.
        /// </summary>
        public void ChangePassword()
        {
            Console.WriteLine("패스워드 변경");
            MessageBox.Show(ktbiz.PasswdChange("<KT_OLD_PASSWORD>", "<KT_NEW_PASSWORD>").ToString());
        }

        private void Ktbiz_EventConnect(int nResult)
        {
            Console.WriteLine("Ktbiz_EventConnect:" + strLoginResult(nResult));
        }

        private void Ktbiz_EventChangePasswd(string sPasswd)
        {
            Console.WriteLine("Ktbiz_EventChangePasswd:" + sPasswd);
        }

        public void Disconnect()
        {
            ktbiz.Logout();
        }

        public void KickOut()
        {
            ktbiz.LoginKickOut();
        }

        /// <summary>
        /// Maps a result code to a label with "_" and the code appended, e.g. 405 gives the
        /// wrong-password label followed by "_405". Unlisted codes fall to a generic failure label,
        /// and case 200 also sets isConnect.
        /// </summary>
        public string strLoginResult(int intCase)
        {
            switch (intCase)
            {
                case 200:
                    isConnect = true;
                    return "접속 요청 성공_" + intCase;
                case 301:
                    return "다른 위치에서 로그인 중_" + intCase;
                case 401:
                    return "미등록 아이디로 로그인 요청_" + intCase;
                case 402:
                    return "비밀번호 오류 횟수 초과(5회)_" + intCase;
                case 403:
                    return "임시비밀번호 로그인_" + intCase;
                case 405:
                    return "비밀번호 오류_" + intCase;
                case 407:
                    return "접속 IP 오류_" + intCase;
                case 408:
                    return "미등록 PC_" + intCase;
                case 500:
                    return "기타(HTTPS/HTTP 요청 실패)_" + intCase;
                case 1000:
                    return "이미 로그인 중_" + intCase;
                case 1001:
                    return "서버 타입 에러_" + intCase;
                case 1502:
                    return "협정 만료일이 지났음_" + intCase;
                case 1503:
                    return "인증키 유효기간이 지났음_" + intCase;
                case 1504:
                    return "인증키 비활성_" + intCase;
                case 1505:
                    return "인증키 타입이 틀림_" + intCase;
                case 1506:
                    return "개발 서버이나 상용 인증키, 상용 Flag일 경우_" + intCase;
                case 1507:
                    return "상용 서버이나 개발 인증키, 개발 Flag일 경우_" + intCase;
                case 1700:
                    return "API 환경 정보 얻지 못함(실행되는 경로)_" + intCase;
                case 1701:
                    return "KTA_API.dat/KTD_API.dat 등의 data 파일 초기화 에러, 파일이 존재해야 함_" + intCase;
                case 1702:
                    return "PC 메모리 부족(API 생성 에러)_" + intCase;
                default:
                    return "기타 요청 실패_" + intCase;
            }
        }

        /// <summary>
        /// sResult is parsed as an integer only for the log line; the branching below compares it
        /// as a string.
        /// </summary>
        private void Ktbiz_EventCID(string sCaller, string sCallee, string sResult, string sClSeqno, string sMiSeqno)
        {
            Console.WriteLine("Ktbiz_EventCID:" + strLoginResult(Convert.ToInt32(sResult)));
            if (sResult == "201")
            {
                //cid 정보 서버
                mInfo = DbApi.GetUserInfoByPhoneNum(sCaller);
                // Records which line was called before the popup is built from the member.
                mInfo.callee = sCallee;
                frmCID frm = new frmCID(mInfo);
                frm.Top = Config.intFormY;
                frm.Left = Config.intFormX;

                // Popups are placed 310 pixels apart, and the position wraps to 25 once Y plus 550
                // passes the working-area height. With a 1040-pixel area the positions run 25,
                // 335, 645, and because 645+550 > 1040 the next popup goes back to 25.
                if (Config.intFormY + 550 > Screen.PrimaryScreen.WorkingArea.Height)
                {
                    Config.intFormY = 25;
                }
                else
                {
                    Config.intFormY += 310;
                }
                frm.Show();
            }
            else
            {
                // Non-201 results that arrive before any lookup have no member to attach to and
                // are dropped.
                if (mInfo == null) return;
                DbApi.UpdateCIDCallResult(mInfo.mb_phone, sResult, mInfo.log_num);
            }
        }
    }
}
