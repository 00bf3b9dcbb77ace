/*
 * The launcher window that takes the user from login to a running trader. On load it fetches the
 * date and system info. It then either takes auto-start arguments from the command line or waits
 * for a manual login, which may pass through terms consent and mobile verification. Every path
 * ends in StartUpdate, which downloads the auto-starter and then the trader, with each callback
 * starting the next step. At the end it saves the settings, launches the trader with TraderArgs
 * and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelroTia
{
    /// <summary>
    ///     런처 메인 창: 로그인, 약관 동의, 모바일 인증, 업데이트 후 트레이더 실행
    /// </summary>
    public class frmMain : Form
    {
        private Label lbBuild;

        private Label lbID;

        private Label lbPW;

        private TextBox tbID;

        private TextBox tbPW;

        private Button btnLogin;

        private GroupBox gbMobile;

        private TextBox tbMobile;

        private Button btnSendAuth;

        private TextBox tbAuthNumber;

        private Button btnCheckAuth;

        private ProgressBar barUpdate;

        private Label lbDownload;

        private FileDownLoader starterDownLoader;

        private FileDownLoader traderDownLoader;

        /// <summary>
        /// Set only when the auto-starter download reports result 2, so the updated auto-starter is
        /// also launched at the end.
        /// </summary>
        private bool bStarterUpdated = false;

        // 트레이더 실행 인수: 자동 "1 회원코드 실전여부 아이디", 로그인 "회원코드 실전여부 아이디"
        internal string[] TraderArgs { get; private set; }

        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            lbBuild.Text = "Build " + CommonMethod.GetInst().GetBuildNO();
            LogTrace.GetInst().AddLog(false, "[Load] 런처 실행");

            // Nothing else can run without the date info. The return is needed because
            // Application.Exit does not stop this handler.
            if (!GlobalData.GetInst().LoadDateInfo())
            {
                MessageBox.Show("서버 접속에 실패하였습니다.\n잠시 후 다시 시도해 주십시오.", "런처 오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return;
            }
            GlobalData.GetInst().LoadSystemInfo();
            GlobalData.GetInst().LoadLoginInfo();
            tbID.Text = GlobalData.GetInst().SaveLoginInfo.strID;

            // Auto-start skips the login inputs and goes straight to the downloads.
            if (SetAutoStart(Environment.GetCommandLineArgs()))
            {
                StartUpdate();
            }
        }

        /// <summary>
        /// 오토스타터가 "1 회원코드 실전여부 아이디" 로 실행한 경우 로그인 정보 설정
        /// </summary>
        /// <returns>자동 실행 여부</returns>
        internal bool SetAutoStart(string[] arrArgs)
        {
            // Index 0 is the executable path, so five entries are needed: "1", the member code,
            // the real-trade flag and the ID.
            if (arrArgs.Length < 5 || arrArgs[1] != "1")
            {
                return false;
            }

            GlobalData.GetInst().GenTraderUserInfo.strMemberUID = arrArgs[2];
            // bool.Parse accepts only "true" or "false" in any letter case and throws a
            // FormatException for anything else.
            GlobalData.GetInst().GenTraderUserInfo.bUseRealTrade = bool.Parse(arrArgs[3]);
            GlobalData.GetInst().GenTraderUserInfo.bAutoStarter = true;
            GlobalData.GetInst().SaveLoginInfo.strID = arrArgs[4];
            // Login makes the same strAuto assignment, so both paths leave a member code in this
            // field.
            GlobalData.GetInst().SaveLoginInfo.strAuto = arrArgs[2];
            // Auto-start passes four arguments with a leading "1", while Login builds three
            // without it.
            TraderArgs = new string[] { arrArgs[1], arrArgs[2], arrArgs[3], arrArgs[4] };

            LogTrace.GetInst().AddLog(false, string.Format("[Auto] 오토스타터 자동 실행 - 회원코드:{0}", arrArgs[2]));
            // Disables the login inputs rather than hiding them.
            SetLoginVisible(false);
            return true;
        }

        /// <summary>
        /// 서버 로그인 (실패 시 GenTraderUserInfo.strLoginErrorMsg)
        /// </summary>
        internal bool Login(string strID, string strPW)
        {
            bool bB2BUser = strID.IndexOf("@sec@") == 0;
            NS_USERINFO ns = RalbeDor.GetInst().GetGenTraderLoginInfo(strID, strPW, GlobalData.GetInst().GenTraderYMD.strShowYMD, bB2BUser);
            if (ns == null)
            {
                return false;
            }

            CommonClass.MelriTecUserInfo userInfo = GlobalData.GetInst().GenTraderUserInfo;
            userInfo.strMemberUID = ns.nsMemberUID.ToString();
            // Server flags use 1 for true, and any other value reads as false.
            userInfo.bCheckTerms = ns.nsCheckTerms == 1;
            userInfo.bUseRealTrade = ns.nsUseRealTrade == 1;
            userInfo.bAuthMobile = ns.nsMobile == 1;
            userInfo.bB2BUser = bB2BUser;
            GlobalData.GetInst().SaveLoginInfo.strID = strID;
            GlobalData.GetInst().SaveLoginInfo.strAuto = userInfo.strMemberUID;
            TraderArgs = new string[] { userInfo.strMemberUID, userInfo.bUseRealTrade.ToString(), strID };
            return true;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            string strID = tbID.Text.Trim();
            if (string.IsNullOrEmpty(strID) || (strID.IndexOf("@sec@") != 0 && string.IsNullOrEmpty(tbPW.Text)))
            {
                MessageBox.Show("아이디와 비밀번호를 입력해 주세요.");
                return;
            }

            if (!Login(strID, tbPW.Text))
            {
                MessageBox.Show(GlobalData.GetInst().GenTraderUserInfo.strLoginErrorMsg);
                return;
            }
            // The inputs stay disabled from here on, even when consent or verification below stops
            // the flow.
            SetLoginVisible(false);

            // 약관 동의
            CommonClass.MelriTecUserInfo userInfo = GlobalData.GetInst().GenTraderUserInfo;
            if (!userInfo.bCheckTerms)
            {
                string strQuestion = string.Format("젠트레이더 서비스 이용약관과 개인정보처리방침에 동의하십니까?\n\n이용약관 : {0}\n개인정보처리방침 : {1}",
                    RalbeDor.GetInst().GetFullUrl(RalbeDor.URL_WEB_GENPORT, RalbeDor.URL_AUTOTRADE_TERMS),
                    RalbeDor.GetInst().GetFullUrl(RalbeDor.URL_WEB_GENPORT, RalbeDor.URL_AUTOTRADE_PRIVACY));
                // Declining, or a failed PutTerms call, ends the attempt with a hint in the status
                // label.
                if (MessageBox.Show(strQuestion, "약관 동의", MessageBoxButtons.YesNo) != DialogResult.Yes || !RalbeDor.GetInst().PutTerms(userInfo.strMemberUID))
                {
                    lbDownload.Text = "약관 동의 후 이용해 주세요.";
                    return;
                }
                userInfo.bCheckTerms = true;
            }

            // 모바일 인증
            if (!userInfo.bAuthMobile)
            {
                // Verification continues in btnCheckAuth_Click, which starts the update once the
                // code is accepted.
                gbMobile.Visible = true;
                lbDownload.Text = "모바일 인증 후 이용해 주세요.";
                return;
            }
            StartUpdate();
        }

        private void btnSendAuth_Click(object sender, EventArgs e)
        {
            string strError;
            if (string.IsNullOrEmpty(tbMobile.Text.Trim()))
            {
                MessageBox.Show("휴대폰 번호를 입력해 주세요.");
            }
            else if (RalbeDor.GetInst().SendGenTraderMobileAuth(GlobalData.GetInst().GenTraderUserInfo.strMemberUID, tbMobile.Text.Trim(), out strError))
            {
                MessageBox.Show("인증번호가 전송되었습니다.");
            }
            else
            {
                MessageBox.Show(strError);
            }
        }

        private void btnCheckAuth_Click(object sender, EventArgs e)
        {
            if (!RalbeDor.GetInst().CheckGenTraderMobileAuth(GlobalData.GetInst().GenTraderUserInfo.strMemberUID, tbMobile.Text.Trim(), tbAuthNumber.Text.Trim()))
            {
                MessageBox.Show("인증번호를 확인해 주세요.");
                return;
            }
            // The flag is recorded in GlobalData, and the update chain starts right away.
            GlobalData.GetInst().GenTraderUserInfo.bAuthMobile = true;
            gbMobile.Visible = false;
            StartUpdate();
        }

        // 오토스타터 업데이트 -> 트레이더 업데이트 -> 저장 후 실행
        private void StartUpdate()
        {
            starterDownLoader = new FileDownLoader();
            starterDownLoader.Init(barUpdate, lbDownload, OnStarterUpdated);
            starterDownLoader.SetFileInfo("AUTOSTARTER");
            // OnStarterUpdated, passed to Init, receives this download's result and continues the
            // chain.
            starterDownLoader.Start();
        }

        private void OnStarterUpdated(int nResult)
        {
            // Result 3 stops the whole chain here, so the trader is neither updated nor launched.
            if (nResult == 3)
            {
                return;
            }
            if (nResult == 2)
            {
                // Result 2 copies the server version into the local info that InfoSave receives.
                // Other results continue with the local version unchanged.
                GlobalData.GetInst().GenTraderLocalSystemInfo.dubGenStarterVersion = GlobalData.GetInst().GenTraderServerSystemInfo.dubGenStarterVersion;
                bStarterUpdated = true;
            }

            traderDownLoader = new FileDownLoader();
            traderDownLoader.Init(barUpdate, lbDownload, OnTraderUpdated);
            traderDownLoader.SetFileInfo("TRADER");
            traderDownLoader.Start();
        }

        private void OnTraderUpdated(int nResult)
        {
            if (nResult == 3)
            {
                return;
            }
            if (nResult == 2)
            {
                GlobalData.GetInst().GenTraderLocalSystemInfo.dubTraderVersion = GlobalData.GetInst().GenTraderServerSystemInfo.dubTraderVersion;
            }

            // Settings are stored before anything is launched and before Close ends the launcher.
            Setting.GetInst().InfoSave(GlobalData.GetInst().GenTraderLocalSystemInfo, GlobalData.GetInst().SaveLoginInfo, GlobalData.GetInst().GenTraderUserInfo.bB2BUser);
            if (bStarterUpdated)
            {
                // The auto-starter is started without arguments; only the trader receives
                // TraderArgs.
                starterDownLoader.StartAndExitMe();
            }
            traderDownLoader.StartAndExitMe(TraderArgs);
            LogTrace.GetInst().AddLog(false, "[Run] 젠트레이더 실행, 런처 종료");
            Close();
        }

        private void SetLoginVisible(bool bVisible)
        {
            // Toggles Enabled, not Visible.
            tbID.Enabled = bVisible;
            tbPW.Enabled = bVisible;
            btnLogin.Enabled = bVisible;
        }

        private void InitializeComponent()
        {
            this.lbBuild = new Label();
            this.lbID = new Label();
            this.lbPW = new Label();
            this.tbID = new TextBox();
            this.tbPW = new TextBox();
            this.btnLogin = new Button();
            this.gbMobile = new GroupBox();
            this.tbMobile = new TextBox();
            this.btnSendAuth = new Button();
            this.tbAuthNumber = new TextBox();
            this.btnCheckAuth = new Button();
            this.barUpdate = new ProgressBar();
            this.lbDownload = new Label();
            this.gbMobile.SuspendLayout();
            this.SuspendLayout();

            this.lbBuild.Location = new Point(230, 8);
            this.lbBuild.Size = new Size(120, 15);
            this.lbBuild.TextAlign = ContentAlignment.MiddleRight;

            this.lbID.Location = new Point(15, 33);
            this.lbID.Size = new Size(60, 20);
            this.lbID.Text = "아이디";
            this.tbID.Location = new Point(80, 30);
            this.tbID.Size = new Size(160, 21);

            this.lbPW.Location = new Point(15, 63);
            this.lbPW.Size = new Size(60, 20);
            this.lbPW.Text = "비밀번호";
            this.tbPW.Location = new Point(80, 60);
            this.tbPW.Size = new Size(160, 21);
            this.tbPW.PasswordChar = '*';

            this.btnLogin.Location = new Point(250, 30);
            this.btnLogin.Size = new Size(95, 51);
            this.btnLogin.Text = "로그인";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);

            this.gbMobile.Location = new Point(15, 90);
            this.gbMobile.Size = new Size(330, 80);
            this.gbMobile.Text = "모바일 인증";
            this.gbMobile.Visible = false;
            this.tbMobile.Location = new Point(10, 20);
            this.tbMobile.Size = new Size(210, 21);
            this.btnSendAuth.Location = new Point(230, 18);
            this.btnSendAuth.Size = new Size(90, 24);
            this.btnSendAuth.Text = "인증번호 전송";
            this.btnSendAuth.Click += new EventHandler(this.btnSendAuth_Click);
            this.tbAuthNumber.Location = new Point(10, 50);
            this.tbAuthNumber.Size = new Size(210, 21);
            this.btnCheckAuth.Location = new Point(230, 48);
            this.btnCheckAuth.Size = new Size(90, 24);
            this.btnCheckAuth.Text = "인증 확인";
            this.btnCheckAuth.Click += new EventHandler(this.btnCheckAuth_Click);
            this.gbMobile.Controls.Add(this.tbMobile);
            this.gbMobile.Controls.Add(this.btnSendAuth);
            this.gbMobile.Controls.Add(this.tbAuthNumber);
            this.gbMobile.Controls.Add(this.btnCheckAuth);

            this.barUpdate.Location = new Point(15, 180);
            this.barUpdate.Size = new Size(330, 14);

            this.lbDownload.Location = new Point(15, 200);
            this.lbDownload.Size = new Size(330, 20);

            this.AcceptButton = this.btnLogin;
            this.ClientSize = new Size(360, 225);
            this.Controls.Add(this.lbBuild);
            this.Controls.Add(this.lbID);
            this.Controls.Add(this.tbID);
            this.Controls.Add(this.lbPW);
            this.Controls.Add(this.tbPW);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.gbMobile);
            this.Controls.Add(this.barUpdate);
            this.Controls.Add(this.lbDownload);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "젠포트 자동매매 접속";
            this.Load += new EventHandler(this.frmMain_Load);
            this.gbMobile.ResumeLayout(false);
            this.gbMobile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
