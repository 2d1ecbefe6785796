/*
 * Shows one caller's details from a MemberInfo in a pop-up and, when UserConfig.ShowCid is above
 * zero, closes itself after that many seconds through tmrClose.
 */
using System;
using System.Windows.Forms;

namespace crm_cid
{
    public partial class frmCID : Form
    {
        public frmCID(MemberInfo mInfo)
        {
            InitializeComponent();

            lblName.Text = mInfo.mb_name;
            lblPhone.Text = mInfo.mb_phone;
            lblCallee.Text = "수신번호 : " + mInfo.callee;
            lblRegDate.Text = "등록일 : " + mInfo.reg_date;
            lblHistory.Text = mInfo.user_history;

            // With ShowCid at zero or below, the timer never starts and the pop-up stays open
            // until closed by hand. A value of 5, for example, gives an Interval of 5000 ms.
            if (UserConfig.ShowCid > 0)
            {
                tmrClose.Interval = UserConfig.ShowCid * 1000;
                tmrClose.Start();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tmrClose_Tick(object sender, EventArgs e)
        {
            tmrClose.Stop();
            Close();
        }
    }
}
