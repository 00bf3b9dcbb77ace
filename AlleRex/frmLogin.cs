/*
 * A small tool window where the user enters an ID and password. On save, the values go into the
 * shared login info, the server check runs through GlobalData, and the owning main form refreshes
 * its buttons. A user close only hides the window, so the same instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlleRex
{
    /// <summary>
    ///     로그인 설정 창: 메인 창 오른쪽에 붙어 열리고, 닫으면 숨김
    /// </summary>
    public class frmLogin : Form
    {
        private frmMain main;

        private Label lbID;

        private Label lbPW;

        private TextBox tbID;

        private TextBox tbPW;

        private Button btnSave;

        public frmLogin()
        {
            InitializeComponent();
            // Prefills the ID from the login info already loaded into GlobalData.
            tbID.Text = GlobalData.GetInst().SaveLoginInfo.strID;
        }

        public frmLogin(frmMain main, bool bAutoTrade) : this()
        {
            this.main = main;
            // In auto-trade mode the window is created but never shown, and the main form starts
            // trading directly.
            if (bAutoTrade)
            {
                main.StartAutoTrade();
            }
            else
            {
                main.ViewButton();
                Show();
                SetLocation(main);
            }
        }

        public void SetLocation(Form form)
        {
            // Docks the window to the right edge of the given form, aligned with its top.
            // StartPosition is Manual, so this location is kept.
            Location = new Point(form.Right, form.Top);
        }

        /// <summary>
        /// 입력한 로그인 정보를 서버에서 확인하고, 성공하면 저장한다.
        /// </summary>
        /// <returns>로그인 확인 여부</returns>
        public bool SaveLogin(string strID, string strPW)
        {
            // A running auto-start is stopped before the credentials change.
            if (main != null && GlobalData.GetInst().AutoStarterInfo.bAutoStarterRun)
            {
                main.StopAutoStart();
            }

            CommonClass.NSSaveLoginInfo saveInfo = GlobalData.GetInst().SaveLoginInfo;
            saveInfo.strID = strID;
            saveInfo.strPW = strPW;
            saveInfo.strType = "0";
            saveInfo.bSaveInfo = true;
            // An ID that begins with "@sec@" marks a B2B user, whose password may be left empty.
            saveInfo.bB2BUser = strID.IndexOf("@sec@") == 0;

            GlobalData.GetInst().CheckLoginInfo();
            LogTrace.GetInst().AddLog(false, string.Format("[Login] 로그인 설정 {0}", GlobalData.GetInst().LoginUserInfo.bUserInfoCheck ? "성공" : "실패"));
            return GlobalData.GetInst().LoginUserInfo.bUserInfoCheck;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string strID = tbID.Text.Trim();
            // A password is required unless the ID starts with "@sec@".
            if (string.IsNullOrEmpty(strID) || (strID.IndexOf("@sec@") != 0 && string.IsNullOrEmpty(tbPW.Text)))
            {
                MessageBox.Show("아이디와 비밀번호를 입력해 주세요.");
                return;
            }

            if (SaveLogin(strID, tbPW.Text))
            {
                MessageBox.Show("로그인 설정이 완료되었습니다.");
                if (main != null)
                {
                    main.ViewButton();
                }
                Hide();
            }
            else
            {
                MessageBox.Show(GlobalData.GetInst().LoginUserInfo.strLoginErrorMsg);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only user closes are cancelled. Application exit or system shutdown still close
                // the form.
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            this.lbID = new Label();
            this.lbPW = new Label();
            this.tbID = new TextBox();
            this.tbPW = new TextBox();
            this.btnSave = new Button();
            this.SuspendLayout();

            this.lbID.Location = new Point(12, 15);
            this.lbID.Size = new Size(60, 20);
            this.lbID.Text = "아이디";

            this.tbID.Location = new Point(75, 12);
            this.tbID.Size = new Size(150, 21);

            this.lbPW.Location = new Point(12, 45);
            this.lbPW.Size = new Size(60, 20);
            this.lbPW.Text = "비밀번호";

            this.tbPW.Location = new Point(75, 42);
            this.tbPW.Size = new Size(150, 21);
            this.tbPW.PasswordChar = '*';

            this.btnSave.Location = new Point(75, 75);
            this.btnSave.Size = new Size(150, 30);
            this.btnSave.Text = "저장";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);

            this.AcceptButton = this.btnSave;
            this.ClientSize = new Size(240, 115);
            this.Controls.Add(this.lbID);
            this.Controls.Add(this.tbID);
            this.Controls.Add(this.lbPW);
            this.Controls.Add(this.tbPW);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "로그인 설정";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
