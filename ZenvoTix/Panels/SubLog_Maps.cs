/*
 * Shows test-log GPS positions as markers on a map page in an embedded browser. A caller passes
 * the selected record to F_SetLogInfo, which fills the info labels and parses its coordinates, and
 * may fill the shared static s_multiMarkList with more GPS strings. When the control becomes
 * visible with s_bResetMap set, GoogleMaps.html is reloaded from the startup folder. Once the page
 * finishes loading, the DocumentCompleted handler pushes each valid marker into it by script.
 * Hiding the control clears the selected coordinates and the shared list, so both have to be
 * supplied again before the next showing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoniaCommon;

namespace ZenvoTix.Panels
{
    /// <summary>
    /// 구글맵 - 구글 API 실행 sample 페이지.
    /// </summary>
    public partial class SubLog_Maps : UserControl
    {
        /// <summary> 기본 마커 좌표 </summary>
        private readonly string[] DEFAULT_MARK = { "37.521403", "126.707379" };
        /// <summary>
        /// Coordinates of the selected record as parsed by F_GetMarkPoint; if either is empty, no
        /// selected marker is drawn.
        /// </summary>
        private string m_latitude = string.Empty;
        private string m_longitude = string.Empty;

        /// <summary>   화면 표시시 지도 다시 로드 여부  </summary>
        internal static bool s_bResetMap = false;

        /// <summary>   로깅 검색시 사용할 데이터   </summary>
        internal static List<string> s_multiMarkList = new List<string>();

        public SubLog_Maps()
        {
            InitializeComponent();
            UIChange();
        }

        private void UIChange()
        {
            F_ChangeLanguage_EvLog_Maps();

            M_lbl_TestTime1.Font = M_lbl_GPS1.Font = M_lbl_Result1.Font = _DEF_FONT.S08_B_SMALL;
            M_lbl_TestTime2.Font = M_lbl_GPS2.Font = M_lbl_Result2.Font = _DEF_FONT.S08_SMALL;
            if (!M_lbl_Result2.AutoSize)
            {
                // The result label clips with an ellipsis instead of auto-sizing, so it is
                // stretched to the panel's right edge: with the designer sizes, 225 - 93 gives 132
                // pixels.
                M_lbl_Result2.Width = pn_LogInfo.Width - M_lbl_Result2.Left;
            }
            pn_LogInfo.BackColor = _DEF_COLOR.TEXT_BACK_WHITE;
            // Keeps the browser out of view until SizeChanged places it.
            web_google.Location = new Point(-30, -30);
        }

        internal void F_ChangeLanguage_EvLog_Maps()
        {
            btnSky_Back.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D370_BACK));
            M_lbl_TestTime1.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U431_TEST_DATE) + ":";
            M_lbl_Result1.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U420_RESULT) + ":";
            M_lbl_GPS1.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U460_GPS) + ":";
        }


        #region ### 메소드 ###

        /// <summary> 실행 폴더의 GoogleMaps.html 로드 </summary>
        internal void F_DisplayGoogleMaps()
        {
            string sourcePath = System.Windows.Forms.Application.StartupPath;
            this.web_google.ScriptErrorsSuppressed = false;
            // Setting Url starts the load; markers are added later, in
            // M_web_google_DocumentCompleted, once the page has loaded.
            this.web_google.Url =
                new Uri(string.Format(@"file:///{0}/GoogleMaps.html", sourcePath));
        }

        /// <summary>
        /// Log정보 출력.
        /// GPS값이 있으면 구글맵에 표시할 좌표 저장
        /// </summary>
        /// <param name="_testTime"> 시험시간 </param>
        /// <param name="_result"> 시험결과 </param>
        /// <param name="_gps"> GPS좌표 </param>
        internal void F_SetLogInfo(string _testTime, string _result, string _gps)
        {
            M_lbl_TestTime2.Text = _testTime;
            M_lbl_Result2.Text = _result;
            M_lbl_GPS2.Text = _gps;

            F_GetMarkPoint(_gps, ref m_latitude, ref m_longitude);
        }

        private void F_GetMarkPoint(string _gps, ref string _latitude, ref string _longitude)
        {
            try
            {
                // Outputs are cleared before parsing, so a null input, whose Replace throws into
                // the empty catch, or text that does not split into exactly two parts leaves both
                // empty. Example: "37.5, 126.7" gives "37.5" and "126.7"; "1,2,3" gives nothing.
                _latitude = _longitude = string.Empty;

                string[] value = _gps.Replace(" ", string.Empty).Split(',');
                if (value != null && value.Length == 2)
                {
                    _latitude = value[0];
                    _longitude = value[1];
                }
            }
            catch
            {
            }
        }

        private void F_AddMark(string sValue1, string sValue2)
        {
            //double checking to prevent exceptions
            try
            {
                // Passes the two strings to the page's CallScript function; any exception is
                // swallowed, so a failed mark is skipped without notice.
                web_google.Document.InvokeScript("CallScript", new String[] { sValue1, sValue2 });
            }
            catch
            {
            }
        }

        #endregion


        private void Ctrl_GoogleMaps_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                pn_LogInfo.Visible = false;
                m_latitude = m_longitude = string.Empty;
                s_multiMarkList.Clear();
                return;
            }
            // Reloads only when s_bResetMap is set; otherwise the page already loaded is kept.
            if (s_bResetMap && Visible)
            {
                F_DisplayGoogleMaps();
            }
        }

        private void Ctrl_GoogleMaps_SizeChanged(object sender, EventArgs e)
        {
            if (Visible && Width > 480)
            {
                int maxW = 760;
                int maxH = 370;
                // Only while visible and wider than 480 pixels, the browser is scaled to 760/960
                // by 370/540 of the control and centered 20 pixels above the middle: at 960x540 it
                // becomes 760x370 at (100, 65), the info panel goes to (583, 330) and the back
                // button top to 450.
                int nextW = Width * maxW / 960;
                int nextH = Height * maxH / 540;
                int nextL = (Width - nextW) / 2;
                int nextT = ((Height - nextH) / 2) - 20;

                web_google.Size = new Size(nextW, nextH);
                web_google.Location = new Point(nextL, nextT);
                pn_LogInfo.Location = new Point(web_google.Right - pn_LogInfo.Width - 52, web_google.Bottom - pn_LogInfo.Height - 24);
                btnSky_Back.Top = web_google.Bottom + 15;
            }
        }

        private void M_btnSky_Back_MouseClick(object sender, MouseEventArgs e)
        {
            // Returns to the test-log panel, or to the event-log panel when
            // SubPanelMenu.P_bUseLoginRegister_50U is set.
            if (!SubPanelMenu.P_bUseLoginRegister_50U)
            {
                AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._ICON_22_TEST_LOG, true);
            }
            else
            {
                AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._ICON_16_EVENT_LOG, true);
            }
        }

        private void M_web_google_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //double checking to prevent exceptions
            try
            {
                // The browser and info panel become visible only here, after the page has loaded.
                pn_LogInfo.Visible = web_google.Visible = true;
                string _latitude = string.Empty;
                string _longitude = string.Empty;

                //common region -> log
                for (int i = 0; i < s_multiMarkList.Count; i++)
                {
                    // Shared-list entries are plotted first, skipping any that do not parse or
                    // have a "0" coordinate.
                    F_GetMarkPoint(s_multiMarkList[i], ref _latitude, ref _longitude);
                    if (_latitude != string.Empty && _longitude != string.Empty && _latitude != "0" && _longitude != "0")
                    {
                        F_AddMark(_latitude, _longitude);
                    }
                }

                //selected log 
                if (m_latitude != string.Empty && m_longitude != string.Empty)
                {
                    // Unlike list entries, a selected record with a "0" coordinate is still
                    // plotted, at DEFAULT_MARK.
                    if (m_latitude == "0" || m_longitude == "0")
                    {
                        F_AddMark(DEFAULT_MARK[0], DEFAULT_MARK[1]);
                    }
                    else
                    {
                        F_AddMark(m_latitude, m_longitude);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
