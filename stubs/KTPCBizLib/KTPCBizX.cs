// 대역(stand-in): KT 전화 CID 서비스의 ActiveX 컨트롤 KTPCBizX를 대신합니다.
// KT의 로그인 서버와 전화 회선은 여기서 쓸 수 없으므로 로그인과 비밀번호 변경은 이 객체 안에서 처리하고,
// 걸려 오는 전화는 실행 파일 옆 calls.txt 에 덧붙인 "발신번호 수신번호 결과" 줄로 받습니다.
// 결과: 201 전화 옴, 200 받음, 202 부재중, 407 발신자 끊음. 인증키는 검사하지 않습니다.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace KTPCBizLib
{
    public class KTPCBizX
    {
        public static readonly string strCallFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "calls.txt");

        public event Action<int> EventConnect;
        public event Action<string> EventChangePasswd;
        public event Action<string, string, string, string, string> EventCID;

        private string strPasswd;
        private bool isLogin = false;
        private long lngCallPos;
        private int intSeqno;
        private Timer timer = new Timer { Interval = 300 };

        public KTPCBizX()
        {
            timer.Tick += Timer_Tick;
        }

        public int Login(int nType, string sAuthKey, string sId, string sPasswd)
        {
            int intResult = 200;
            if (string.IsNullOrEmpty(sId))
            {
                intResult = 401;
            }
            else if (string.IsNullOrEmpty(sPasswd))
            {
                intResult = 405;
            }
            else if (isLogin)
            {
                intResult = 1000;
            }
            else
            {
                isLogin = true;
                strPasswd = sPasswd;
                lngCallPos = File.Exists(strCallFile) ? new FileInfo(strCallFile).Length : 0;
                timer.Start();
            }
            EventConnect?.Invoke(intResult);
            return intResult;
        }

        public int PasswdChange(string sOldPasswd, string sNewPasswd)
        {
            if (sOldPasswd != strPasswd) return 405;

            strPasswd = sNewPasswd;
            EventChangePasswd?.Invoke(sNewPasswd);
            return 200;
        }

        public void Logout()
        {
            isLogin = false;
            timer.Stop();
        }

        public void LoginKickOut()
        {
            Logout();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!File.Exists(strCallFile)) return;

            string strNew;
            using (FileStream fs = new FileStream(strCallFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Seek(lngCallPos, SeekOrigin.Begin);
                strNew = new StreamReader(fs, Encoding.UTF8).ReadToEnd();
            }
            strNew = strNew.Substring(0, strNew.LastIndexOf('\n') + 1);
            lngCallPos += Encoding.UTF8.GetByteCount(strNew);

            foreach (string strLine in strNew.Split('\n'))
            {
                string[] arrCall = strLine.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (arrCall.Length < 3) continue;

                intSeqno++;
                EventCID?.Invoke(arrCall[0], arrCall[1], arrCall[2], intSeqno.ToString(), intSeqno.ToString());
            }
        }
    }
}
