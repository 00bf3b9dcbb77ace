/*
 * Runs a borderless window that watches one external process by name, launching it inside a daily
 * time window and killing it outside that window. On load it fetches business-date and login data
 * through GlobalData, retrying for about a minute, and exits the application if the dates never
 * load. Starting auto mode sets the shared AutoStarterInfo.bAutoStarterRun flag and starts three
 * timers: a 3-minute process check that starts or kills the process, a 4-minute liveness check
 * that kills an unresponsive process, and a 1-second progress animation. Each timer stops itself
 * once that flag is cleared, and StopAutoStart clears it and stops all three directly.
 */
#region 

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

#endregion

namespace AlleRex
{
	/// <summary>
	///     MainForm에 대한 요약 설명입니다.
	/// </summary>
	public class frmMain : Form
	{
		/// <summary>
		/// Windows hit-test message (0x84), answered in WndProc so the borderless window can be
		/// dragged.
		/// </summary>
		private const int WM_NCHITTEST = 132;

		private const int HT_CLIENT = 1;

		/// <summary>
		/// Hit-test code that tells Windows the point is on the caption bar, which makes a mouse
		/// drag move the window.
		/// </summary>
		private const int HT_CAPTION = 2;

		/// <summary>
		/// Created in frmMain_Load only when date info loads, or lazily by btnSetLogin_Click;
		/// frmMain_Move keeps it placed next to this form while it is visible.
		/// </summary>
		private frmLogin loginForm;

		/// <summary>
		///     필수 디자이너 변수입니다.
		/// </summary>
		private IContainer components;

		private Label lbSummary;

		private Button btnAutoStart;

		private GroupBox gbStatus;

		private Label lbPingPong;

		private Label lbPingPongTItle;

		private Label lbCurJobTitle;

		private Label lbTime;

		private ProgressBar pro1;

		private Label lbStartTime;

		private Label lbCloseTIme;

		/// <summary>
		/// Fires every 180000 ms (3 minutes) once auto mode starts; decides whether the watched
		/// process should be started or killed.
		/// </summary>
		private Timer timerProcCheck;

		/// <summary>
		/// Fires every 240000 ms (4 minutes) while the process is expected to run; kills the
		/// process when it does not answer.
		/// </summary>
		private Timer timerPingPong;

		/// <summary>
		/// Fires every 1000 ms only to animate pro1 while auto mode is on.
		/// </summary>
		private Timer timerProgress;

		private LedBulb ledBulbAS;

		private Label lbASStatus;

		private Button btnSetLogin;

		private Button btnClose;

		private Label lbTodayDate;

		private Label lbTodayDateTitle;

		private Button btnStart;

		private Button btnMinimize;

		private NotifyIcon niTray;
        #region [Override Method]

        /// <summary>
        /// Every hit test on the form itself is reported as caption, so dragging anywhere on the
        /// form's own surface moves it; child controls such as buttons get their own hit tests and
        /// still receive clicks.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first so every other message keeps its default handling; only
            // the hit-test result is overwritten afterwards.
            base.WndProc(ref m);
            if (m.Msg == WM_NCHITTEST)
            {
                m.Result = (IntPtr)HT_CAPTION;
            }
        }

        #endregion
        #region [Constructor

        /// <summary>
        /// Process name passed to Util.CheckProcess and Util.KillProcess; it is not the executable
        /// file name that run launches.
        /// </summary>
        private string PROC_NAME = "NSTrader";
		public frmMain()
		{
			InitializeComponent();

            // The three window times are built for the date at construction; timerProcCheck_Tick
            // rebuilds them for the new day when LoadDateCheck reports a date change, otherwise
            // they would keep pointing at the startup date.
            dtOpenTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 7, 30, 0);
            dtOpenTimeDelay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 20, 0);
            dtCloseTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 17, 0, 0);

            // Builds the label from dtOpenTime: hour 7 and minute 30 give the hour plus a "30분 "
            // suffix; a minute of 0 drops the suffix.
            lbStartTime.Text = string.Format("[시작시간]\n\n오전 {0}시 {1}이후", dtOpenTime.Hour, dtOpenTime.Minute > 0 ? dtOpenTime.Minute.ToString() + "분 " : "");
            // Subtracts 12 to show a 12-hour afternoon hour, so 17:00 displays as 5 with no minute
            // suffix; this only reads correctly for close hours from 13 to 23.
            lbCloseTIme.Text = string.Format("[종료시간]\n\n오후 {0}시 {1}이후",  dtCloseTime.Hour - 12, dtCloseTime.Minute > 0 ? dtCloseTime.Minute.ToString() + "분 " : "");
        }
		#endregion
		#region [Properties]
		/// <summary>
		/// Static, so the window times are shared by every instance and readable without a form
		/// reference; a tick inside the window needs dtOpenTime &lt;= now &lt; dtCloseTime.
		/// </summary>
		public static DateTime dtOpenTime { get; set; }
        /// <summary>
        /// End of the random start-delay band: a launch attempted between dtOpenTime and this time
        /// first waits a random number of seconds that is less than the time remaining until it.
        /// </summary>
        public static DateTime dtOpenTimeDelay { get; set; }
        public static DateTime dtCloseTime { get; set; }
        #endregion

        #region [Call EventHandler
        private void frmMain_Move(object sender, EventArgs e)
        {
            // Only repositions the login form while it is shown; a hidden or never-created one is
            // left alone.
            if (loginForm != null && loginForm.Visible)
            {
                loginForm.SetLocation(this);
                loginForm.BringToFront();
            }
        }
		private void frmMain_Load(object sender, EventArgs e)
        {
            //1. 날짜정보 확인
            lbTodayDate.Text = Util.getCurDate();
            loginForm = null;
            LogTrace.GetInst().AddLog(false, "[Load] 오토스타터 실행");

            // Retry loop: the first LoadDateInfo call runs at once, then each retry waits 5000 ms.
            // The break fires when i reaches 13, so there are at most 13 calls and 12 waits, about
            // 60 seconds in total.
            int i = 0;
            do
            {
                if (i > 0)
                {
                    if (i > 12)
                    {
                        break;
                    }
                    Util.Delay(5000);
                }
                GlobalData.GetInst().LoadDateInfo();
                i++;
            } while (!GlobalData.GetInst().GenTraderYMD.bLoadDateGuide);
            LogTrace.GetInst().AddLog(false, string.Format("[Load] melravik 날짜 조회 {0}", GlobalData.GetInst().GenTraderYMD.bLoadDateGuide ? "성공" : "실패"));

            //2. 날짜정보 확인 체크 - 실패시 종료
            if (GlobalData.GetInst().GenTraderYMD.bLoadDateGuide)
            {
                //3. 로그인 정보 호출
                GlobalData.GetInst().LoadLoginInfo();
                LogTrace.GetInst().AddLog(false, "[Load] 자동로그인 정보 호출 완료");

                //3. 자동로그인 정보 확인
                GlobalData.GetInst().CheckLoginInfo();
                LogTrace.GetInst().AddLog(false, "[Load] 자동로그인 정보 확인 완료");

                //5. 자동로그인 정보 표시
                bool bCheckAutoTrade = GlobalData.GetInst().LoginUserInfo.bUserInfoCheck;
                if (bCheckAutoTrade)
                {
                    SetTextStatus("자동로그인 체크중");
                }
                // The constructor receives the bUserInfoCheck flag; that flag also drives the
                // status text set just above.
                this.loginForm = new frmLogin(this, bCheckAutoTrade);
            }
            else
            {
                MessageBox.Show("오토스타터 실행에 실패하였습니다.\n" +
                                                "다시 시도해 주십시오\n\n" +
                                                "지속적으로 문제 발생시 melravik 플러스친구로 문의 바랍니다.\n" +
                                                "*문의 : 카카오톡 플러스친구에서 '@melravik'을 검색하세요.",
                                                "오토스타터 오류",
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }            
        }
        #endregion

        #region [Method]
        #region [Public Method]
        /// <summary>
        /// The three action buttons start hidden in the designer; this is the only place shown that
        /// makes them visible.
        /// </summary>
        public void ViewButton()
        {
            btnStart.Visible = true;
            btnSetLogin.Visible = true;
            btnAutoStart.Visible = true;
        }
        /// <summary>
        /// Shows the form, waits 5000 ms, then runs the auto-start handler with a null sender. The
        /// null sender means the "stop" toggle branch in btnAutoStart_Click is skipped, so this
        /// call can only start watching and never stop it.
        /// </summary>
        public void StartAutoTrade()
        {
            LogTrace.GetInst().AddLog(false, "[Start-Auto] 오토스타터 자동실행 모드 ON");
            this.Visible = true;
            Util.Delay(5000);
            LogTrace.GetInst().AddLog(false, "[Start-Auto] 젠트레이더 자동실행 요청");
            btnAutoStart_Click(null, null);
            ViewButton();
        }
        
        /// <summary>
        /// Clears the shared run flag first, so any timer tick that still arrives sees it off and
        /// stops itself; it then stops all three timers directly, resets the holiday counter and
        /// progress bar, and puts the LED, labels and button text back to idle.
        /// </summary>
        public void StopAutoStart()
        {
            GlobalData.GetInst().AutoStarterInfo.bAutoStarterRun = false;
            timerProcCheck.Stop();
            timerPingPong.Stop();
            timerProgress.Stop();
            GlobalData.GetInst().AutoStarterInfo.nHolidayCheck = 0;

            pro1.Hide();
            pro1.Value = 0;
            ledBulbAS.Color = Color.Red;
            SetTextStatus("감시 대기");
            SetTextPingPong("중지");
            btnAutoStart.Text = "자동시작";

            LogTrace.GetInst().AddLog(false, "[Stop-Auto] 자동 실행 중단");
            LogTrace.GetInst().AddLog(false, "[Stop-Auto] 젠트레이더 실행 감시 중단");
        }
        #endregion
        #region [Local Method]

        private void btnStart_Click(object sender, EventArgs e)
        {
            // Manual launch: run(false) starts the executable with only the argument "0" and does
            // not touch the timers or the run flag.
            run(false);
        }

        private void btnSetLogin_Click(object sender, EventArgs e)
        {
            LogTrace.GetInst().AddLog(false, "[Login] 로그인 설정 OPEN.");
            // loginForm stays null when date loading failed in frmMain_Load; in that case this
            // creates one with the parameterless constructor.
            if (loginForm == null)
                loginForm = new frmLogin();
            loginForm.Show();
            loginForm.SetLocation(this);
            loginForm.BringToFront();
        }

        /// <summary>
        /// Toggles watching. The button text "실행중지" marks the running state, but the stop branch is
        /// taken only for real clicks with a non-null sender.
        /// </summary>
        private void btnAutoStart_Click(object sender, EventArgs e)
        {
            if (sender != null && btnAutoStart.Text == "실행중지")
            {
                //감시 종료.
                StopAutoStart();
                return;
            }

            // Three gates are checked in order: login settings saved, terms accepted, mobile
            // authentication done. Each failure shows a message and returns before any state
            // changes.
            if (!GlobalData.GetInst().LoginUserInfo.bUserInfoCheck)
            {
                MessageBox.Show("로그인 설정 완료 후 이용해 주세요.");
                return;
            }
            LogTrace.GetInst().AddLog(false, "[Auto] 젠트레이더 실행 >> 로그인 설정 체크 완료.");

            if (!GlobalData.GetInst().LoginUserInfo.bCheckTerms)
            {
                MessageBox.Show("젠트레이더를 실행하여 약관 동의를 진행 한 후 오토스타터를 사용해 주시기 바랍니다.");
                return;
            }
            LogTrace.GetInst().AddLog(false, "[Auto] 젠트레이더 실행 >> 약관 동의 체크 완료.");

            if (!GlobalData.GetInst().LoginUserInfo.bAuthMobile)
            {
                MessageBox.Show("젠트레이더를 실행하여 모바일 인증을 진행 한 후 오토스타터를 사용해 주시기 바랍니다.");
                return;
            }
            LogTrace.GetInst().AddLog(false, "[Auto] 젠트레이더 실행 >> 모바일 인증 완료.");

            GlobalData.GetInst().AutoStarterInfo.bAutoStarterRun = true;
            // Resets the failure counter so the 20-failure limit in timerPingPong_Tick counts from
            // this start.
            GlobalData.GetInst().AutoStarterInfo.nErrorCount = 0;
            ledBulbAS.Color = Color.FromArgb(153, 255, 54);
            SetTextStatus("감시 실행 중");
            SetTextPingPong("대기중.");
            btnAutoStart.Text = "실행중지";
            pro1.Value = 0;
            pro1.Show();
            timerProgress.Start();

            //처음 타이머가 실행될 때 실행 시간 초과 여부에 따라 실행 (영업일, 작동 시간 안, 트레이더 미실행일 때만)
            DateTime dtNow = Util.GetNow();
            // Launches at once instead of waiting up to 3 minutes for the first timerProcCheck
            // tick, but only when the base date equals the next business date (today is a business
            // day), now is inside [dtOpenTime, dtCloseTime), and the process is not already
            // running.
            if (GlobalData.GetInst().GenTraderYMD.strGenTraderBasicYMD == GlobalData.GetInst().GenTraderYMD.strNextYMD
                && dtNow >= dtOpenTime && dtNow < dtCloseTime && !Util.CheckProcess(PROC_NAME))
            {
                run(true);
            }

            // Lets queued UI messages run so the updated LED, labels and progress bar paint before
            // the timers start.
            Application.DoEvents();

            //시작 ProcCheck Timer 시작
            timerProcCheck.Start();
            LogTrace.GetInst().AddLog(false, "[Auto] 젠트레이더 실행 감시 시작");

            //실행 housekeeptimer 시작
            timerPingPong.Start();
            LogTrace.GetInst().AddLog(false, "[Auto] 젠트레이더 통신 체크 시작");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Stops the timers and clears the run flag before exiting; the watched process itself
            // is left running.
            StopAutoStart();
            LogTrace.GetInst().AddLog(false, "[Close] 오토스타터 사용자 종료.");
           
            Application.Exit();
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            SetTray(true);
        }


        /// <summary>
        /// 트레이 셋팅
        /// </summary>
        private void SetTray(bool bTray)
        {
            // Both branches keep the taskbar button; the only difference is minimizing versus
            // restoring the window.
            if (bTray)
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = true;
            }
            else
            {
                WindowState = FormWindowState.Normal;
                ShowInTaskbar = true;
            }
        }
        #endregion

        #region [Timer Method]

        /// <summary>
        /// Adds 10 each second: 10, 20 … 100, and the tick after 100 resets to 0 before adding, so
        /// the bar shows 10 again and loops every 10 seconds.
        /// </summary>
        private void timerProgress_Tick(object sender, EventArgs e)
        {
            // Stops the animation itself when auto mode was switched off, covering paths that
            // clear the flag without stopping this timer.
            if (!GlobalData.GetInst().AutoStarterInfo.bAutoStarterRun)
            {
                timerProgress.Stop();
                pro1.Hide();
                pro1.Value = 0;
                return;
            }
            if (pro1.Value >= 100)
            {
                pro1.Value = 0;
            }
            pro1.Value += 10;
        }

        private void timerProcCheck_Tick(object sender, EventArgs e)
        {
            if (!GlobalData.GetInst().AutoStarterInfo.bAutoStarterRun)
            {
                LogTrace.GetInst().AddLog(false, "[process] 자동시작 중지 확인 - 젠트레이더 실행 체크 타이머 종료");
                timerProcCheck.Stop();
                return;
            }

            //0. 날짜 체크
            bool bCheckTime = LoadDateCheck();
            if (!bCheckTime)
            {
                string strCheckDate = DateTime.Now.ToString("yyyyMMdd");
                LogTrace.GetInst().AddLog(false, string.Format("[process] 날짜 변경 확인, 갱신 요청 시작 - 기존:{0}, 변경:{1}", GlobalData.GetInst().GenTraderYMD.strGenTraderBasicYMD, strCheckDate));
                GlobalData.GetInst().LoadDateInfo();
                if (!GlobalData.GetInst().GenTraderYMD.bLoadDateGuide)
                {
                    LogTrace.GetInst().AddLog(false, "[process] 날짜 갱신 실패");
                    return;
                }
                LogTrace.GetInst().AddLog(false, string.Format("[process] 날짜 갱신 성공 - BaseYMD:{0}, ShowYMD:{1}, NextYMD:{2}", 
                        GlobalData.GetInst().GenTraderYMD.strGenTraderBasicYMD, 
                        GlobalData.GetInst().GenTraderYMD.strShowYMD, 
                        GlobalData.GetInst().GenTraderYMD.strNextYMD));

                // Uses DateTime.Now, not Util.GetNow, so the rebuilt times are based on the local
                // clock date.
                dtOpenTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 7, 30, 0);
                dtOpenTimeDelay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 20, 0);
                dtCloseTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 17, 0, 0);
                LogTrace.GetInst().AddLog(false, "[Time] 체크시간 갱신");
                LogTrace.GetInst().AddLog(false, string.Format("[Time] OPEN : {0}-{1}-{2} {3}:{4}:{5}", dtOpenTime.Year, dtOpenTime.Month, dtOpenTime.Day, dtOpenTime.Hour, dtOpenTime.Minute, dtOpenTime.Second));
                LogTrace.GetInst().AddLog(false, string.Format("[Time] OPEN-DELAY : {0}-{1}-{2} {3}:{4}:{5}", dtOpenTimeDelay.Year, dtOpenTimeDelay.Month, dtOpenTimeDelay.Day, dtOpenTimeDelay.Hour, dtOpenTimeDelay.Minute, dtOpenTimeDelay.Second));
                LogTrace.GetInst().AddLog(false, string.Format("[Time] CLOSE : {0}-{1}-{2} {3}:{4}:{5}", dtCloseTime.Year, dtCloseTime.Month, dtCloseTime.Day, dtCloseTime.Hour, dtCloseTime.Minute, dtCloseTime.Second));
                return;
            }            

            lbTime.Text = Util.getCurTimeFmt() + " 실행 상태 확인";

            //1-1. 주말체크          
            if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            {
                LogTrace.GetInst().AddLog(false, string.Format("[TestLog] 휴일 체크 안함, {0}", DateTime.Now.DayOfWeek));
                return;
            }

            //1-2. 영업일 체크
            bool bOperationalDayCheck = GlobalData.GetInst().GenTraderYMD.strNextYMD.Equals(GlobalData.GetInst().GenTraderYMD.strGenTraderBasicYMD);
            if (!bOperationalDayCheck)
            {
                GlobalData.GetInst().AutoStarterInfo.nHolidayCheck++;
                LogTrace.GetInst().AddLog(false, string.Format("[TestLog] 영업일X 체크 안함, 금일:{0}, 다음영업일:{1}", GlobalData.GetInst().GenTraderYMD.strGenTraderBasicYMD, GlobalData.GetInst().GenTraderYMD.strNextYMD));
                return;
            }

            //2. 프로세스 동작 체크
            bool bPgExist = Util.CheckProcess(PROC_NAME);
            GlobalData.GetInst().AutoStarterInfo.bTraderRun = bPgExist;

            DateTime checkTime = Util.GetNow();
            //3. 작동 종료시간 체크
            if (checkTime >= dtCloseTime || checkTime < dtOpenTime)
            {
                //3-1. 프로그램 종료
                if (bPgExist)
                {
                    LogTrace.GetInst().AddLog(false, "[process] 작동종료시간 확인 - 트레이더 종료 시도");
                    // bTraderRun is cleared only when the process is confirmed gone after the
                    // kill; a failed kill leaves it true and the kill is tried again next tick.
                    if (kill_pg())
                    {
                        GlobalData.GetInst().AutoStarterInfo.bTraderRun = false;
                    }
                }
                else
                {
                    LogTrace.GetInst().AddLog(false, "[TestLog - process] 작동종료시간 확인 - 트레이더 미동작 확인");
                }

                //3-2. HoseKeepTimer 종료
                if (timerPingPong.Enabled)
                {
                    timerPingPong.Stop();
                    LogTrace.GetInst().AddLog(false, "[process] 작동종료시간 확인 - 핑체크 종료");
                }
                else
                {
                    LogTrace.GetInst().AddLog(false, "[TestLog - process] 작동종료시간 확인 - 핑체크 미동작 확인");
                }
            }
            //3. 작동 시간 체크
            else if (checkTime >= dtOpenTime && checkTime < dtCloseTime)
            {
                //3-1. 프로그램 실행
                if (!bPgExist && !GlobalData.GetInst().AutoStarterInfo.bNowDelay)
                {
                    // Example with a delay end of 8:20: at 7:45, iHour = 1, so iMinute = 0*60 +
                    // (60-45) + 20 = 35 and iSecond = 2100. At 8:05, iHour = 0, so iMinute = 20-5
                    // = 15 and iSecond = 900. Util.GetRandomValue gets 1 and that count as bounds.
                    if (checkTime >= dtOpenTime && checkTime < dtOpenTimeDelay)
                    {
                        int iHour = dtOpenTimeDelay.Hour - checkTime.Hour;
                        int iMinute = 0;
                        if (iHour > 0)
                        {
                            iMinute = ((iHour - 1) * 60) + (60 - checkTime.Minute) + dtOpenTimeDelay.Minute;
                        }
                        else
                        {
                            iMinute = dtOpenTimeDelay.Minute - checkTime.Minute;
                        }
                        int iSecond = iMinute * 60;
                        int iLoad = Util.GetRandomValue(1, iSecond);
                        LogTrace.GetInst().AddLog(false, string.Format("[process] 작동시간 확인 - {0}초 딜레이", iLoad));
                        GlobalData.GetInst().AutoStarterInfo.bNowDelay = true;
                        Util.Delay(iLoad * 1000);
                    }

                    LogTrace.GetInst().AddLog(false, "[process] 작동시간 확인 - 트레이더 시작 시도");
                    // If auto mode was switched off by the time the delay ends, the launch is
                    // dropped and the delay flag is cleared, so stopping during the wait prevents
                    // a start.
                    if (GlobalData.GetInst().AutoStarterInfo.bNowDelay && !GlobalData.GetInst().AutoStarterInfo.bAutoStarterRun)
                    {
                        GlobalData.GetInst().AutoStarterInfo.bNowDelay = false;
                        LogTrace.GetInst().AddLog(false, "[process] 딜레이 작동 중지 - 자동실행 감시 중단.");
                        return;
                    }

                    // run_pg waits 10 seconds and reports success only if the process is found;
                    // after a failure, bTraderRun stays false and the next tick tries again.
                    if (run_pg())
                    {
                        GlobalData.GetInst().AutoStarterInfo.bTraderRun = true;
                        //3-2. HoseKeepTimer 시작
                        if (!timerPingPong.Enabled)
                        {
                            timerPingPong.Start();
                            LogTrace.GetInst().AddLog(false, "[process] 작동시간 확인 - 핑체크 시작");
                        }
                        else
                        {
                            LogTrace.GetInst().AddLog(false, "[process] 작동시간 확인 - 핑체크 동작 중");
                        }
                    }
                    
                    // The delay flag is always cleared after an attempt, whether or not it
                    // succeeded, so later ticks can try again without a new wait once past
                    // dtOpenTimeDelay.
                    if (GlobalData.GetInst().AutoStarterInfo.bNowDelay)
                    {
                        GlobalData.GetInst().AutoStarterInfo.bNowDelay = false;
                        LogTrace.GetInst().AddLog(false, "[process] 작동시간 확인 - 시작 딜레이 해제.");
                    }
                    else
                    {
                        LogTrace.GetInst().AddLog(false, "[TestLog - process] 작동시간 확인 - 시작 딜레이 상태 아님");
                    }
                }
                else
                {
                    LogTrace.GetInst().AddLog(false, string.Format("[TestLog - process] 작동시간 확인 - 프로그램실행:{0}, 딜레이:{1}", bPgExist ? "Y" : "N", GlobalData.GetInst().AutoStarterInfo.bNowDelay ? "Y" : "N"));
                }
            }
        }

        private void timerPingPong_Tick(object sender, EventArgs e)
        {
            //1. 종료체크
            if (!GlobalData.GetInst().AutoStarterInfo.bAutoStarterRun)
            {
                LogTrace.GetInst().AddLog(false, "[ping] 젠트레이더 통신 체크 타이머 종료");
                timerPingPong.Stop();
                return;
            }

            //5. 작동 시간 체크
            DateTime checkTime = Util.GetNow();
            if (checkTime >= dtCloseTime || checkTime < dtOpenTime)
            {
                //3-2. HoseKeepTimer 종료
                timerPingPong.Stop();
                LogTrace.GetInst().AddLog(false, "[ping] 작동종료시간 확인 - 핑체크 종료");
                return;
            }

            if (!GlobalData.GetInst().AutoStarterInfo.bTraderRun)
            {
                timerPingPong.Stop();
                LogTrace.GetInst().AddLog(false, "[ping] 젠트레이더 중지 확인 - 핑체크 종료");
                return;
            }

            //2. 핑핑 체크
            bool bPingCheck = sendPing();
            if (!bPingCheck)
            {
                GlobalData.GetInst().AutoStarterInfo.nErrorCount++;
                LogTrace.GetInst().AddLog(false, string.Format("[ping] 젠트레이더 통신 실패 - 오류횟수:{0}", GlobalData.GetInst().AutoStarterInfo.nErrorCount));
                // Counts consecutive failures: on the 21st in a row the process is killed and
                // watching is stopped entirely. Below that, each failure only kills the process,
                // and the 3-minute check restarts it because bTraderRun is then false.
                if (GlobalData.GetInst().AutoStarterInfo.nErrorCount > 20)
                {
                    if (kill_pg())
                    {
                        GlobalData.GetInst().AutoStarterInfo.bTraderRun = false;
                    }
                    StopAutoStart();
                    SetTextStatus("연결체크 실패");
                    LogTrace.GetInst().AddLog(false, "[ping] 젠트레이더 통신 실패 - 연결체크 한도 초과, 오토스타터 자동시작 종료");
                }
                else
                {
                    LogTrace.GetInst().AddLog(false, "[ping] 젠트레이더 통신 실패 - 젠트레이더 다운 확인");
                    if (kill_pg())
                    {
                        GlobalData.GetInst().AutoStarterInfo.bTraderRun = false;
                        LogTrace.GetInst().AddLog(false, "[ping] 젠트레이더 통신 실패 - 트레이더 종료");
                    }
                }
            }
            else
            {
                // One success resets the count, so only consecutive failures reach the limit.
                GlobalData.GetInst().AutoStarterInfo.nErrorCount = 0;
                LogTrace.GetInst().AddLog(false, "[ping] 젠트레이더 통신 성공 - 오류카운트 초기화");
            }
        }

        #endregion

        #region [순차 실행 메소드]
        /// <summary>
        /// 프로그램 kill
        /// </summary>
        /// <returns>성공여부</returns>
        private bool kill_pg()
        {
            // DoEvents after each label change makes the text paint before the following long
            // waits.
            lbTime.Text = string.Format("[{0}] 종료시도..", Util.getCurTimeFmt());
            Application.DoEvents();

            Util.KillProcess(PROC_NAME);

            // Waits 10000 ms so the process has time to exit before the existence check decides
            // the result.
            Util.Delay(10000);

            bool bPgExist = Util.CheckProcess(PROC_NAME);
            lbTime.Text = string.Format("[{0}] 종료 {1}", Util.getCurTimeFmt(), bPgExist ? "실패" : "성공");
            Application.DoEvents();
            LogTrace.GetInst().AddLog(false, string.Format("[P-Kill] MelriTec 종료 {0}", bPgExist ? "실패" : "성공"));
            
            if (bPgExist)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 프로그램 실행
        /// </summary>
        /// <returns>성공여부</returns>
        private bool run_pg()
        {
            lbTime.Text = string.Format("[{0}] 시작시도..", Util.getCurTimeFmt());
            Application.DoEvents();

            // Launches in auto mode, so the saved login arguments are passed; the 10000 ms wait
            // gives the process time to appear before it is checked.
            run(true);

            Util.Delay(10000);

            bool bPgExist = Util.CheckProcess(PROC_NAME);
            lbTime.Text = string.Format("[{0}] 시작 {1}", Util.getCurTimeFmt(), bPgExist ? "성공" : "실패");
            Application.DoEvents();
            LogTrace.GetInst().AddLog(false, string.Format("[P-Run] MelriTec 시작 {0}", bPgExist ? "성공" : "실패"));
            if (!bPgExist)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 실행파일 실행 WelroTia.exe
        /// </summary>
        /// <param name="bAuto">자동실행여부</param>
        private void run(bool bAuto)
        {
            // Builds the command line. Auto mode passes "1", the member UID, the real-trade flag
            // (a bool, so it is formatted as True or False) and the saved ID, separated by spaces.
            // Manual mode passes only "0".
            string strLog = "";

            string strExe = "WelroTia.exe";
            // The executable is expected next to this application's own executable, in
            // Application.StartupPath.
            string strExePath = Application.StartupPath + System.IO.Path.DirectorySeparatorChar;

            //트레이더 실행            
            Process p = new Process();
            p.StartInfo.FileName = strExePath + strExe;
            if (bAuto)
            {
                p.StartInfo.Arguments = string.Format("{0} {1} {2} {3}", "1", GlobalData.GetInst().LoginUserInfo.strMemberUID, GlobalData.GetInst().LoginUserInfo.bUseRealTrade, GlobalData.GetInst().SaveLoginInfo.strID);
                strLog = string.Format("[RUN - 자동][{0}] 젠트레이더 실행 - 회원:{1}({2})", GlobalData.GetInst().LoginUserInfo.bUseRealTrade ? "실전" : "모의", GlobalData.GetInst().SaveLoginInfo.strID, GlobalData.GetInst().LoginUserInfo.strMemberUID);
            }
            else
            {
                p.StartInfo.Arguments = "0";
                strLog = "[RUN - 수동] 젠트레이더 실행";
            }

            p.StartInfo.RedirectStandardOutput = false;
            // Started through the shell with a visible window and no output redirection, so
            // nothing is read back from the process.
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.CreateNoWindow = false;
            p.Start();
            // Disposing only releases this Process object; the started program keeps running, and
            // its state is tracked later by name through Util.CheckProcess.
            p.Dispose();

            LogTrace.GetInst().AddLog(false, strLog);
        }

        /// <summary>
        /// 젠트레이더 통신 체크
        /// </summary>
        /// <returns>통신 상태</returns>
        private bool sendPing()
        {
            string strLog = string.Format("{0} 확인 완료.", Util.getCurTimeFmt());

            string strErrMsg = "";
            // Looks up the target window through Win32API by the window title string; a zero or
            // non-positive handle counts as not found and goes straight to the fallback check.
            IntPtr hHandleValue = Win32API.SendMessageToTraderHandleValue("젠포트 트레이더", out strErrMsg);
            bool bResult = false;
            //201709189 로그인 체크 추가
            if (IntPtr.Zero != hHandleValue && hHandleValue.ToInt32() > 0)
            {
                // A non-zero return from the timed "Ping" message is treated as an answer; zero is
                // logged together with the error text.
                int rValue = Win32API.SendMessageToTraderTimeoutValue(hHandleValue, "Ping", out strErrMsg);
                if (rValue != 0)
                {
                    bResult = true;
                }
                else
                {
                    LogTrace.GetInst().AddLog(false, string.Format("[send-ping] 젠트레이더 통신확인 실패 - 사유:{0}, Ptr:{1}, TimeOut:{2}", strErrMsg, hHandleValue.ToInt32(), rValue));
                    strLog = string.Format("{0} 확인 실패.", Util.getCurTimeFmt());
                }
            }
            else
            {
                LogTrace.GetInst().AddLog(false, string.Format("[send-ping] 젠트레이더 통신확인 실패 - 사유:{0}, Ptr:{1}", strErrMsg, hHandleValue.ToInt32()));
                strLog = string.Format("{0} 확인 실패.", Util.getCurTimeFmt());
            }

            // Fallback when the window does not answer: the bool from RalbeDor.GetTraderStatus for
            // the member UID becomes the result, so a reported login still counts as healthy even
            // if the message failed.
            if (!bResult)
            {
                //TraderStatus[Login:1, Logout:2]
                string strResult = "";
                bResult = RalbeDor.GetInst().GetTraderStatus(GlobalData.GetInst().LoginUserInfo.strMemberUID, out strResult);
                LogTrace.GetInst().AddLog(false, string.Format("[send-ping] 젠트레이더 접속상태:{0}, DBData:{1}", bResult ? "로그인" : "로그아웃", strResult));
                strLog = string.Format("{0} 확인 ", Util.getCurTimeFmt()) + (bResult ? "완료" : "실패") + ".";
            }

            SetTextPingPong(strLog);
            Application.DoEvents();

            return bResult;
        }

        #endregion

        #region [Load EventHandler]
        /// <summary>
        /// 날짜 정보 조회
        /// </summary>
        private bool LoadDateCheck()
        {            
            // Returns true only when the stored base date equals today's yyyyMMdd and the next
            // business date is not earlier than today. For example, with today 20240105 and a next
            // date of 20240104 it returns false. strNextYMD must be in yyyyMMdd form or ParseExact
            // throws.
            DateTime dtNow = DateTime.Now;
            string strToday = dtNow.ToString("yyyyMMdd");

            bool bBaseYMDCheck = GlobalData.GetInst().GenTraderYMD.strGenTraderBasicYMD.Equals(strToday);

            //다음영업일이 오늘보다 이전이면 갱신필요
            bool bNextYMDCheck = true;
            DateTime dateToday = DateTime.ParseExact(strToday, "yyyyMMdd", CultureInfo.InvariantCulture);
            DateTime dateNextYMD = DateTime.ParseExact(GlobalData.GetInst().GenTraderYMD.strNextYMD, "yyyyMMdd", CultureInfo.InvariantCulture);

            if (DateTime.Compare(dateToday, dateNextYMD) > 0)
            {
                bNextYMDCheck = false;
            }

            if (bBaseYMDCheck && bNextYMDCheck) return true;

            return false;
        }
        #endregion

        #region [UI Reflection]

        /// <summary>
        /// 상태 출력
        /// </summary>
        /// <param name="strText">출력 내용</param>
        private void SetTextStatus(string strText)
        {
            // All status text goes through these two helpers, so the labels touched are only
            // lbASStatus and lbPingPong.
            lbASStatus.Text = strText;
        }

        /// <summary>
        /// 핑핑 출력
        /// </summary>
        /// <param name="strText">출력 내용</param>
        private void SetTextPingPong(string strText)
        {
            lbPingPong.Text = strText;
        }
        #endregion

        private void niTray_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Restores the window minimized by btnMinimize_Click.
            SetTray(false);
        }
        #endregion

        /// <summary>
        ///     사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the three timers and the tray icon created in InitializeComponent,
            // so disposing it releases them as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region [Windows 폼 디자이너에서 생성한 코드]

        /// <summary>
        ///     디자이너 지원에 필요한 메서드입니다.
        ///     이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.lbSummary = new System.Windows.Forms.Label();
            this.btnAutoStart = new System.Windows.Forms.Button();
            this.gbStatus = new System.Windows.Forms.GroupBox();
            this.lbTodayDate = new System.Windows.Forms.Label();
            this.lbTodayDateTitle = new System.Windows.Forms.Label();
            this.lbPingPong = new System.Windows.Forms.Label();
            this.lbPingPongTItle = new System.Windows.Forms.Label();
            this.lbCurJobTitle = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.pro1 = new System.Windows.Forms.ProgressBar();
            this.lbStartTime = new System.Windows.Forms.Label();
            this.lbCloseTIme = new System.Windows.Forms.Label();
            this.timerProcCheck = new System.Windows.Forms.Timer(this.components);
            this.timerPingPong = new System.Windows.Forms.Timer(this.components);
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.lbASStatus = new System.Windows.Forms.Label();
            this.btnSetLogin = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnMinimize = new System.Windows.Forms.Button();
            this.niTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.ledBulbAS = new AlleRex.LedBulb();
            this.gbStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbSummary
            // 
            this.lbSummary.AutoSize = true;
            this.lbSummary.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lbSummary.Location = new System.Drawing.Point(10, 50);
            this.lbSummary.Name = "lbSummary";
            this.lbSummary.Size = new System.Drawing.Size(385, 12);
            this.lbSummary.TabIndex = 12;
            this.lbSummary.Text = "젠트레이더를 정해진 시간에 자동 실행하고, 종료하는 프로그램입니다.";
            // 
            // btnAutoStart
            // 
            this.btnAutoStart.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnAutoStart.Location = new System.Drawing.Point(332, 174);
            this.btnAutoStart.Name = "btnAutoStart";
            this.btnAutoStart.Size = new System.Drawing.Size(90, 30);
            this.btnAutoStart.TabIndex = 13;
            this.btnAutoStart.Text = "자동시작";
            this.btnAutoStart.UseVisualStyleBackColor = true;
            this.btnAutoStart.Visible = false;
            this.btnAutoStart.Click += new System.EventHandler(this.btnAutoStart_Click);
            // 
            // gbStatus
            // 
            this.gbStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.gbStatus.Controls.Add(this.lbTodayDate);
            this.gbStatus.Controls.Add(this.lbTodayDateTitle);
            this.gbStatus.Controls.Add(this.lbPingPong);
            this.gbStatus.Controls.Add(this.lbPingPongTItle);
            this.gbStatus.Controls.Add(this.lbCurJobTitle);
            this.gbStatus.Controls.Add(this.lbTime);
            this.gbStatus.Location = new System.Drawing.Point(10, 61);
            this.gbStatus.Name = "gbStatus";
            this.gbStatus.Size = new System.Drawing.Size(264, 87);
            this.gbStatus.TabIndex = 16;
            this.gbStatus.TabStop = false;
            // 
            // lbTodayDate
            // 
            this.lbTodayDate.AutoSize = true;
            this.lbTodayDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbTodayDate.Location = new System.Drawing.Point(75, 18);
            this.lbTodayDate.Name = "lbTodayDate";
            this.lbTodayDate.Size = new System.Drawing.Size(29, 13);
            this.lbTodayDate.TabIndex = 16;
            this.lbTodayDate.Text = "날짜";
            // 
            // lbTodayDateTitle
            // 
            this.lbTodayDateTitle.AutoSize = true;
            this.lbTodayDateTitle.Location = new System.Drawing.Point(8, 18);
            this.lbTodayDateTitle.Name = "lbTodayDateTitle";
            this.lbTodayDateTitle.Size = new System.Drawing.Size(65, 12);
            this.lbTodayDateTitle.TabIndex = 15;
            this.lbTodayDateTitle.Text = "실행 일자 :";
            // 
            // lbPingPong
            // 
            this.lbPingPong.AutoSize = true;
            this.lbPingPong.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbPingPong.Location = new System.Drawing.Point(48, 66);
            this.lbPingPong.Name = "lbPingPong";
            this.lbPingPong.Size = new System.Drawing.Size(43, 13);
            this.lbPingPong.TabIndex = 7;
            this.lbPingPong.Text = "핑 시간";
            // 
            // lbPingPongTItle
            // 
            this.lbPingPongTItle.AutoSize = true;
            this.lbPingPongTItle.Location = new System.Drawing.Point(8, 66);
            this.lbPingPongTItle.Name = "lbPingPongTItle";
            this.lbPingPongTItle.Size = new System.Drawing.Size(37, 12);
            this.lbPingPongTItle.TabIndex = 14;
            this.lbPingPongTItle.Text = "상태 :";
            // 
            // lbCurJobTitle
            // 
            this.lbCurJobTitle.AutoSize = true;
            this.lbCurJobTitle.Location = new System.Drawing.Point(8, 42);
            this.lbCurJobTitle.Name = "lbCurJobTitle";
            this.lbCurJobTitle.Size = new System.Drawing.Size(65, 12);
            this.lbCurJobTitle.TabIndex = 13;
            this.lbCurJobTitle.Text = "최근 작업 :";
            // 
            // lbTime
            // 
            this.lbTime.AutoSize = true;
            this.lbTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbTime.Location = new System.Drawing.Point(72, 42);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(76, 13);
            this.lbTime.TabIndex = 2;
            this.lbTime.Text = "프로세스 체크";
            // 
            // pro1
            // 
            this.pro1.Location = new System.Drawing.Point(10, 154);
            this.pro1.Name = "pro1";
            this.pro1.Size = new System.Drawing.Size(264, 14);
            this.pro1.Step = 1;
            this.pro1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pro1.TabIndex = 17;
            // 
            // lbStartTime
            // 
            this.lbStartTime.BackColor = System.Drawing.Color.White;
            this.lbStartTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbStartTime.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbStartTime.Location = new System.Drawing.Point(280, 68);
            this.lbStartTime.Name = "lbStartTime";
            this.lbStartTime.Size = new System.Drawing.Size(142, 46);
            this.lbStartTime.TabIndex = 18;
            this.lbStartTime.Text = "[시작시간]\r\n\r\n오전 8시 이후";
            this.lbStartTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCloseTIme
            // 
            this.lbCloseTIme.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lbCloseTIme.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbCloseTIme.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbCloseTIme.ForeColor = System.Drawing.Color.White;
            this.lbCloseTIme.Location = new System.Drawing.Point(280, 120);
            this.lbCloseTIme.Name = "lbCloseTIme";
            this.lbCloseTIme.Size = new System.Drawing.Size(142, 46);
            this.lbCloseTIme.TabIndex = 19;
            this.lbCloseTIme.Text = "[ 종료시간]\r\n\r\n오후 5시 이후";
            this.lbCloseTIme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timerProcCheck
            // 
            this.timerProcCheck.Interval = 180000;
            this.timerProcCheck.Tick += new System.EventHandler(this.timerProcCheck_Tick);
            // 
            // timerPingPong
            // 
            this.timerPingPong.Interval = 240000;
            this.timerPingPong.Tick += new System.EventHandler(this.timerPingPong_Tick);
            // 
            // timerProgress
            // 
            this.timerProgress.Interval = 1000;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // lbASStatus
            // 
            this.lbASStatus.AutoSize = true;
            this.lbASStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lbASStatus.Location = new System.Drawing.Point(44, 183);
            this.lbASStatus.Name = "lbASStatus";
            this.lbASStatus.Size = new System.Drawing.Size(57, 12);
            this.lbASStatus.TabIndex = 21;
            this.lbASStatus.Text = "감시 대기";
            // 
            // btnSetLogin
            // 
            this.btnSetLogin.Location = new System.Drawing.Point(241, 174);
            this.btnSetLogin.Name = "btnSetLogin";
            this.btnSetLogin.Size = new System.Drawing.Size(90, 30);
            this.btnSetLogin.TabIndex = 22;
            this.btnSetLogin.Text = "로그인 설정";
            this.btnSetLogin.UseVisualStyleBackColor = true;
            this.btnSetLogin.Visible = false;
            this.btnSetLogin.Click += new System.EventHandler(this.btnSetLogin_Click);
            // 
            // btnClose
            // 
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.Location = new System.Drawing.Point(397, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(25, 25);
            this.btnClose.TabIndex = 24;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(152, 174);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(90, 30);
            this.btnStart.TabIndex = 25;
            this.btnStart.Text = "수동실행";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Visible = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnMinimize.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinimize.Image = ((System.Drawing.Image)(resources.GetObject("btnMinimize.Image")));
            this.btnMinimize.Location = new System.Drawing.Point(366, 7);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(25, 25);
            this.btnMinimize.TabIndex = 26;
            this.btnMinimize.UseVisualStyleBackColor = true;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // niTray
            // 
            this.niTray.Icon = ((System.Drawing.Icon)(resources.GetObject("niTray.Icon")));
            this.niTray.Text = "오토스타터";
            this.niTray.Visible = true;
            this.niTray.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.niTray_MouseDoubleClick);
            // 
            // ledBulbAS
            // 
            this.ledBulbAS.Color = System.Drawing.Color.Red;
            this.ledBulbAS.Location = new System.Drawing.Point(13, 177);
            this.ledBulbAS.Name = "ledBulbAS";
            this.ledBulbAS.On = true;
            this.ledBulbAS.Size = new System.Drawing.Size(24, 23);
            this.ledBulbAS.TabIndex = 20;
            this.ledBulbAS.Text = "ledBulb1";
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(430, 210);
            this.Controls.Add(this.btnMinimize);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSetLogin);
            this.Controls.Add(this.lbASStatus);
            this.Controls.Add(this.ledBulbAS);
            this.Controls.Add(this.lbCloseTIme);
            this.Controls.Add(this.lbStartTime);
            this.Controls.Add(this.pro1);
            this.Controls.Add(this.gbStatus);
            this.Controls.Add(this.btnAutoStart);
            this.Controls.Add(this.lbSummary);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.Text = "젠트레이더 자동실행";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Move += new System.EventHandler(this.frmMain_Move);
            this.gbStatus.ResumeLayout(false);
            this.gbStatus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        #endregion
    }
}
