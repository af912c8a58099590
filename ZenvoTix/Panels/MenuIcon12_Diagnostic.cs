/*
 * Shows violation counters and diagnostic readings taken from SerialState.s_Diagnosis_Read_t, and
 * while visible repeatedly sends a diagnosis-action packet built from the sound and relay
 * switches. The constructor sets captions, resets values, lays out the panels by PART_TYPE and
 * wires a BackgroundWorker. That worker is started only from VisibleChanged, after Load has set
 * m_bCtrlLoaded, and ends when cancellation is requested or the panel is hidden.
 * F_DisplayDiagnostic may be called from any thread and re-invokes itself on the UI thread through
 * a cached delegate.
 */
#define _AutoLog_Off
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

using FenvoniaCommon;
using FenvoniaCommon.Utils;
using FenvoniaCommon.BaseControls;


namespace ZenvoTix.Panels
{
    public partial class MenuIcon12_Diagnostic : UserControl
    {
        /// <summary>
        /// Set by Load; VisibleChanged does nothing until this is true, so the worker cannot start
        /// before the control has loaded.
        /// </summary>
        private bool m_bCtrlLoaded;  // Check Control Loaded
        private delegate void F_DisplayDiagnostic_CB(byte _partType);
        /// <summary>
        /// Created once in the constructor and used by F_DisplayDiagnostic to call itself again on
        /// the UI thread.
        /// </summary>
        private F_DisplayDiagnostic_CB m_displayDiagnostic_CB;
        private BackgroundWorker m_bgWorkDate = new BackgroundWorker();

        /// <summary>
        /// Holds the most recently constructed instance; each new construction overwrites it.
        /// </summary>
        internal static MenuIcon12_Diagnostic s_self;
        public MenuIcon12_Diagnostic()
        {
            InitializeComponent();
            s_self = this;

            F_ChangeLanguage_Diagnostic();
            F_ClaerDiagnostic();
            // Calls the layout with a null sender, which skips the visibility and width guard that
            // would otherwise stop it while the control is not yet shown.
            F_SET_PART_1_2_Diagnostic();

            m_bgWorkDate.WorkerSupportsCancellation = true;
            m_bgWorkDate.DoWork += new DoWorkEventHandler(M_bgWorkDate_DoWork);

            m_displayDiagnostic_CB = new F_DisplayDiagnostic_CB(
                F_DisplayDiagnostic);
        }

        /// <summary>
        /// Calling this again rewrites every caption from _DEF_LANG, so it can follow a language
        /// change.
        /// </summary>
        internal void F_ChangeLanguage_Diagnostic()
        {
            lbl_Violation.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L010_VIOLATION));
            lbl_ByPass.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L020_BYPASS));
            lbl_NoPower.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L030_NO_POWER));
            lbl_RetestRefuse.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L040_RETEST_REFUSE));
            lbl_RetestFail.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L050_RETEST_FAIL));
            lbl_StartFail.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L060_START_FAIL));

            lbl_Diagnostic.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B020_DIAGNOSTIC));
            lbl_Date.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L320_RTC_DATE));
            lbl_CB_VAT.F_SetName(_DEF_LANG.L_CB_VAT);
            lbl_HS_VAT.F_SetName(_DEF_LANG.L_HS_VAT);
            lbl_G_Sensor.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L340_G_SENSOR));
            lbl_CB_Serial.F_SetName(_DEF_LANG.L_CB_SERIAL_NUMBER);
            lbl_HS_Serial.F_SetName(_DEF_LANG.L_HS_SERIAL_NUMBER);
            
            on_Sound.F_SetName(_DEF_LANG.L_CONTROL_UNIT_SOUND);
            on_Relay.F_SetName(_DEF_LANG.L_CONTROL_UNIT_RELAY);
        }

        internal void F_SET_PART_1_2_Diagnostic()
        {
            // The violation panel is shown only for PART_TYPE 1; layout is then forced because
            // panel positions depend on this choice.
            if( _DEF_VERSION.PART_TYPE == 1)
            {
                dpn_Violation.Visible = true;
            }
            else
            {
                dpn_Violation.Visible = false;
            }

            Menu_Diagnostic_SizeChanged(null, null);

        }


        private void Menu_Diagnostic_Load(object sender, EventArgs e)
        {
            m_bCtrlLoaded = true;
        }

        private void Menu_Diagnostic_SizeChanged(object sender, EventArgs e)
        {
            // A null sender marks a forced call; real resize events are ignored while hidden or
            // when the width is 480 or less.
            if (sender != null){
                if (!this.Visible ||  this.Width <= 480)
                    return;
            }


            // Position Y
            // Position Y
            if (_DEF_VERSION.PART_TYPE == 1)
            {
                // Example at the designer size: (560 - 210 - 315) / 5 = 7, so space 14 and blank
                // 7; since 14 < 34, blank becomes 7 - 20 = -13, clamped to 0, and space becomes
                // 34, placing the panels at 34 and 244.
                int div = ((this.Height - dpn_Violation.Height - dpn_Diagnostic.Height) / 5);
                int space = div * 2;
                int blank = div;

                // Check Label
                if (space < 34)
                {
                    blank -= 34 - space;
                    space = 34;

                    if (blank < 0)
                        blank = 0;
                }


                dpn_Violation.Top = space;
                dpn_Diagnostic.Top = dpn_Violation.Bottom + blank;

            }
            else
            {
                // Centres the diagnostic panel and lifts it 50 pixels; at height 560 this gives
                // (560 - 315) / 2 - 50 = 72.
                dpn_Diagnostic.Top = ((this.Height - dpn_Diagnostic.Height) / 2) - 50;
            }

        }

        /// <summary>
        /// Counters reset to "0" and readings to empty, so a cleared panel shows zero counts but
        /// blank values.
        /// </summary>
        internal void F_ClaerDiagnostic()
        {
            // Violation
            lbl_ByPass.P_InputText = 
                lbl_NoPower.P_InputText = 
                lbl_RetestRefuse.P_InputText =
                lbl_RetestFail.P_InputText =
                lbl_StartFail.P_InputText = "0";


            // Diagnostic
            lbl_Date.P_InputText =
                lbl_CB_VAT.P_InputText =
                lbl_HS_VAT.P_InputText =
                lbl_G_Sensor.P_InputText =
                lbl_CB_Serial.P_InputText =
                lbl_HS_Serial.P_InputText = string.Empty;
        }

        // Set HS / CB Serial Number
        internal void F_DisplaySN(string _HS_SN, string _CB_SN)
        {
            // Any exception is logged and swallowed, leaving the labels as they were.
            try
            {
                lbl_HS_Serial.P_InputText = _HS_SN;
                lbl_CB_Serial.P_InputText = _CB_SN;
            }
            catch(Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Diagnostic/F_DisplaySN: " + ex.Message );
            }
        }

        // Display Diagnostic Informatoion
        internal void F_DisplayDiagnostic(byte _partType)
        {
            // Invoke is synchronous, so a background caller waits until the UI thread has finished
            // the update.
            if( this.InvokeRequired )
            {
                this.Invoke( m_displayDiagnostic_CB, _partType );
                return;
            }

            try
            {
                // While hidden nothing is updated, so the last shown values remain.
                if( this.Visible )
                {
                    // Part 1 Type = 1
                    if (_partType == 1)
                    {
                        // Violation
                        lbl_ByPass.P_InputText = SerialState.s_Diagnosis_Read_t.StartWithoutApproved.ToString();
                        lbl_NoPower.P_InputText = SerialState.s_Diagnosis_Read_t.NoPower.ToString();
                        lbl_RetestRefuse.P_InputText = SerialState.s_Diagnosis_Read_t.Retest_Refuse.ToString();
                        lbl_RetestFail.P_InputText = SerialState.s_Diagnosis_Read_t.Retest_Fail.ToString();
                        lbl_StartFail.P_InputText = SerialState.s_Diagnosis_Read_t.Starter_Test_Fail.ToString();
                    }

                    // Each date part is printed as its plain number without zero padding.
                    string _date = SerialState.s_Diagnosis_Read_t.Date_t.year + " / " + SerialState.s_Diagnosis_Read_t.Date_t.month + " / " +
                        SerialState.s_Diagnosis_Read_t.Date_t.day + "  " + SerialState.s_Diagnosis_Read_t.Date_t.hour + ":" +
                        SerialState.s_Diagnosis_Read_t.Date_t.minute + ":" + SerialState.s_Diagnosis_Read_t.Date_t.second;

                    // Diagnostic
                    lbl_Date.P_InputText = _date;
                    // Raw values are scaled to volts with one decimal: CB_Vat 62 / 5 gives
                    // "12.4V", HS_Vat 3420 / 285 gives "12.0V".
                    lbl_CB_VAT.P_InputText = ((float)(SerialState.s_Diagnosis_Read_t.CB_Vat / 5f)).ToString("0.0") + "V";
                    lbl_HS_VAT.P_InputText = ((float)(SerialState.s_Diagnosis_Read_t.HS_Vat / 285f)).ToString("0.0") + "V";
                    lbl_G_Sensor.P_InputText = SerialState.s_Diagnosis_Read_t.GSensorData.ToString();

                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Diagnostic/F_DisplayDiagnostic: " + ex.Message);
            }
        }

        private void F_Send_PC_DIAGNOSIS()
        {
            try
            {
                // Nothing is sent unless s_HS_Connect equals 1.
                if (SerialState.s_HS_Connect != 1)
                    return;

                // Enable is always 1; the buzzer and relay bytes are 1 or 0 from the switch
                // states.
                SerialState.s_Diagnosis_Act_t.Enable = 0x01;
                SerialState.s_Diagnosis_Act_t.CB_Buzzer = (byte)(on_Sound.P_ON ? 1 : 0);
                SerialState.s_Diagnosis_Act_t.CB_Relay = (byte)(on_Relay.P_ON ? 1 : 0);
                byte[] _bResult = SerialState.F_StructureToByte(SerialState.s_Diagnosis_Act_t);
                if (_bResult != null)
                {
                    // Sent as packet 94 with the structure's byte length cast to a byte.
                    PanelConnect.s_serialManager.F_SendPacket(94, (byte)_bResult.Length, _bResult);
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Diagnostic/F_Send_PC_DIAGNOSIS: " + ex.Message);
            }


        }

        private void M_bgWorkDate_DoWork(object sender, DoWorkEventArgs e)
        {
            // Initial delay of 500 ms before the first send.
            Thread.Sleep(500);

            while (!m_bgWorkDate.CancellationPending)
            {
                // Hiding the panel ends the loop; VisibleChanged starts a new run when it is shown
                // again.
                if (!this.Visible)
                    break;

                // Send Diagnosis
                F_Send_PC_DIAGNOSIS();

                // Waits five 100 ms steps, checking cancellation at each, so a stop request is
                // noticed within about 100 ms and packets go out roughly every 500 ms.
                for (int i = 0; i < 5; i++)
                {
                    if (m_bgWorkDate.CancellationPending)
                        break;

                    Thread.Sleep(100);
                }

            }
        }

        /// <summary>
        /// Only requests cancellation and returns without waiting for the worker to end; errors are
        /// ignored.
        /// </summary>
        internal void F_StopSend_Diagnostic()
        {
            try {
                if( m_bgWorkDate.IsBusy)
                    m_bgWorkDate.CancelAsync();
             }
             catch { }
}


        private void Menu_Diagnostic_VisibleChanged(object sender, EventArgs e)
        {
            try {

                if (m_bCtrlLoaded && this.Visible)     {

                    // RunWorkerAsync throws if the worker is already running, so it is started
                    // only when not busy.
                    if (!m_bgWorkDate.IsBusy)
                    {
                        m_bgWorkDate.RunWorkerAsync();
                    }

                }

            }
            catch{ }
        }



    }
}
