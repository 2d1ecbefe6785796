/*
 * The login window copies the user's entries into the static UserConfig, checks them with
 * DbApi.CheckLoginUser, and connects a fresh CID_KT only when the check passes. The other buttons
 * and closing the window act on whichever CID_KT is current. Both combo boxes bind to Config's
 * key/value pairs, showing Value and yielding Key.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace crm_cid
{
    public partial class frmMain : Form
    {
        private CID_KT cid;

        public frmMain()
        {
            InitializeComponent();

            cboCrmType.DisplayMember = cboShowCid.DisplayMember = "Value";
            cboCrmType.ValueMember = cboShowCid.ValueMember = "Key";
            cboCrmType.DataSource = Config.CrmTypeList.ToList();
            cboShowCid.DataSource = Config.ShowCidList.ToList();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // SelectedValue is the Key of the chosen pair, and the cast assumes every Key is a
            // boxed int.
            UserConfig.crm_type = (int)cboCrmType.SelectedValue;
            UserConfig.b_code = txtBcode.Text.Trim();
            UserConfig.user_id = txtUserId.Text.Trim();
            UserConfig.user_pass = txtUserPass.Text;
            UserConfig.ShowCid = (int)cboShowCid.SelectedValue;

            // A failed check leaves any existing connection untouched, although UserConfig already
            // holds the new entries.
            if (!DbApi.CheckLoginUser(UserConfig.b_code, UserConfig.user_id, UserConfig.user_pass)) return;

            // The previous connection is dropped before it is replaced, so this form keeps at most
            // one CID_KT connected.
            cid?.Disconnect();
            cid = new CID_KT();
            cid.Connect();
            // b_name is read after CheckLoginUser has run, and strState reports how Connect ended.
            lblState.Text = UserConfig.b_name + " : " + cid.strState;
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            // Before the first successful login cid is null, so this handler and the ones below do
            // nothing.
            cid?.Disconnect();
        }

        private void btnKickOut_Click(object sender, EventArgs e)
        {
            cid?.KickOut();
        }

        private void btnChangePassword_Click(object sender, EventArgs e)
        {
            cid?.ChangePassword();
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            cid?.Disconnect();
        }
    }
}
