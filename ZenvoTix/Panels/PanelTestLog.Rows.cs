/*
 * Fills the test-log grid from two kinds of device log records, lays out the panel when it is
 * resized, and opens a map view when a map cell is clicked. AddTestRowAF50AD and F_Add_TestRow
 * each run on the UI thread, re-dispatching through Invoke when called from another thread. For
 * each record they pick a grid row by test number from m_dicFullTestLogs, which both methods
 * share, so a test number maps to at most one row. They then write each cell whose column exists
 * in the grid. The AF50AD path also updates the summary counters, the min and max test dates and
 * the last received log index, and calls ApplySummary after each new row. OnSizeChanged positions
 * the filter panel, the grid and the bottom buttons from the control's current size.
 */
using FenvoniaCommon;
using ZenvoTix.Panels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenvoniaCommon.Utils;


namespace ZenvoTix.Panels
{
    public partial class PanelTestLog : UserControl
    {
        /// <summary>
        /// Adds one grid row per AF50AD record whose test number has no row yet. Result, density,
        /// alarm and unit cells take their values from the record's own unit and decimal place when
        /// the connection reports version 13, or version 11 with a unit from 0 to 5. Otherwise they
        /// use the unit and BBR selected in the combo boxes.
        /// </summary>
        internal void AddTestRowAF50AD(List<AF50AD_TestLog> _pListTestLog)
        {
            // Grid rows may only be changed on the thread that owns the control. Invoke runs this
            // same method there with the same list and blocks the caller until it finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(
                    new AddTestRowAF50ADCallback(AddTestRowAF50AD),
                    new object[] { _pListTestLog }
                );
            }
            else
            {
                // Runs once per call, before any row is added, so the unit columns reflect the
                // current density mode while the rows are filled.
                ApplyUnitVisibilityByDensityMode();

                // A null entry returns from the whole method. Entries after it in the same list
                // are not added, and ApplySummary is not called for them.
                foreach (AF50AD_TestLog _pTmpLogAF50AD in _pListTestLog)
                {
                    if (_pTmpLogAF50AD == null)
                        return;

                    DataGridViewRow _tmpRow = null;

                    // A test number that already has a row is skipped entirely. Its cells are not
                    // refreshed and none of the counters, dates or indexes change. The cast to
                    // ushort means two test numbers that differ by a multiple of 65536 share one
                    // key.
                    if (!m_dicFullTestLogs.ContainsKey((ushort)_pTmpLogAF50AD.TestNumber))
                    {
                        int _nIdx = DGV_TestLog.Rows.Add();
                        _tmpRow = DGV_TestLog.Rows[_nIdx];

                        m_dicFullTestLogs.Add((ushort)_pTmpLogAF50AD.TestNumber, _tmpRow);

                        // Only the first record seen for a test number is kept in
                        // m_dicAF50ADTestLogs, matching the row that was created for it.
                        if (!m_dicAF50ADTestLogs.ContainsKey((ushort)_pTmpLogAF50AD.TestNumber))
                        {
                            m_dicAF50ADTestLogs.Add((ushort)_pTmpLogAF50AD.TestNumber, _pTmpLogAF50AD);
                        }

                        // These are the combo box selections and serve as the fallback unit and
                        // BBR. SelectedIndex is -1 when nothing is selected, and that value is
                        // passed on unchanged.
                        int _nUnit = CB_Unit.SelectedIndex;
                        int _nBbr = CB_BBR.SelectedIndex;

                        // Each cell is written only when a column with that name exists. The name
                        // is the first element of the language ID array, so hidden or removed
                        // columns simply get no value.
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value = true;
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]))
                        {
                            // Test numbers are zero-based in the record but shown one-based, so
                            // record 0 appears as test 1.
                            _tmpRow.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value = _pTmpLogAF50AD.TestNumber + 1;
                        }

                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U450_TEST_TYPE[0]))
                        {
                            // BlowType values up to 5 count as mouthpiece tests and higher values
                            // as funnel tests. These two counters also include records that carry
                            // an error.
                            if ((int)_pTmpLogAF50AD.BlowType <= 5)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U450_TEST_TYPE[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U451_MOUTHPIECE);
                                numMouthpiece++;
                            }
                            else
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U450_TEST_TYPE[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U453_FUNNEL);
                                numFunnel++;
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U440_TEST_MODE[0]))
                        {
                            // An error takes priority over the blow mode. The error byte is looked
                            // up in S_DIC_ERROR_50AD, and an unknown code shows the N/A text
                            // instead of throwing.
                            if(_pTmpLogAF50AD.Error != AF50AD_TestLog.ErrorCode.NO_ERROR)
                            {
                                byte _nErrorCode = (byte)_pTmpLogAF50AD.Error;
                                if (S_DIC_ERROR_50AD.ContainsKey(_nErrorCode))
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = S_DIC_ERROR_50AD[_nErrorCode];
                                }
                                else
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U446_NA);
                                }
                            }
                            else if (_pTmpLogAF50AD.BlowType == AF50AD_TestLog.BlowMode.NORMAL_NORMAL_MANUAL 
                                || _pTmpLogAF50AD.BlowType == AF50AD_TestLog.BlowMode.EOB_NORMAL_MANUAL
                                || _pTmpLogAF50AD.BlowType == AF50AD_TestLog.BlowMode.FUNNEL_MANUAL)
                            {
                                // The three manual blow modes show entry 2 of the sampling-mode
                                // table and count as passive. Every other error-free record shows
                                // entry 0 and counts as normal.
                                _tmpRow.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = S_DIC_SAMPLING_MODE_50AD[2];
                                numPassive++;
                            }
                            else
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = S_DIC_SAMPLING_MODE_50AD[0];
                                numNormal++;
                            }
                        }

                        if (DGV_TestLog.Columns.Contains( _DEF_LANG.ID_U454_MA_RESULT[0]))
                        {
                            // Errored records show the MA-off text, the same text used for any
                            // MouthAlcohol value not matched below.
                            if(_pTmpLogAF50AD.Error != AF50AD_TestLog.ErrorCode.NO_ERROR)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U454_MA_RESULT[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U459_MA_OFF);
                            }
                            else if (_pTmpLogAF50AD.MA == AF50AD_TestLog.MouthAlcohol.MA_NO_USED)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U454_MA_RESULT[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U456_NO_MA);
                            }
                            else if (_pTmpLogAF50AD.MA == AF50AD_TestLog.MouthAlcohol.SUSPECTED)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U454_MA_RESULT[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U457_MA_SUSP);
                            }
                            else if (_pTmpLogAF50AD.MA == AF50AD_TestLog.MouthAlcohol.DETECTED)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U454_MA_RESULT[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U458_MA_DET);
                            }
                            else
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U454_MA_RESULT[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U459_MA_OFF);
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U750_ALARM_LIMIT[0]))
                        {

                            // Version 13 formats the limit with the record's own unit and decimal
                            // place. Version 11 uses the record's unit only when it is between 0
                            // and 5. Any other case uses the combo box unit.
                            if (SubConnBLE.F_IsVersion13())
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U750_ALARM_LIMIT[0]].Value = GetAlarmLevelAsStringV13(_pTmpLogAF50AD.Unit, _pTmpLogAF50AD.DecimalPlace, _pTmpLogAF50AD.AlarmLimit, false);
                            }
                            else if (SubConnBLE.F_IsVersion11()
                                && _pTmpLogAF50AD.Unit >= 0 && _pTmpLogAF50AD.Unit <= 5)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U750_ALARM_LIMIT[0]].Value = GetAlarmLevelAsString(_pTmpLogAF50AD.Unit, _pTmpLogAF50AD.AlarmLimit, false);
                            }
                            else
                                _tmpRow.Cells[_DEF_LANG.ID_U750_ALARM_LIMIT[0]].Value = GetAlarmLevelAsString(_nUnit, _pTmpLogAF50AD.AlarmLimit, false);

                            // The raw limit is also kept in a hidden column, so code that reads it
                            // back gets the device value rather than the formatted text.
                            _tmpRow.Cells[hiddenColumnAlarmLimit].Value = _pTmpLogAF50AD.AlarmLimit;
                        }

                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U420_RESULT[0]))
                        {
                            // Errored records show entry 10 of the sampling-mode table and count
                            // only toward numErrors. They never count toward passes or failures.
                            if (_pTmpLogAF50AD.Error != AF50AD_TestLog.ErrorCode.NO_ERROR)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = S_DIC_SAMPLING_MODE_50AD[10];
                                numErrors++;
                            }
                            else
                            {
                                bool _ret;
                                if (SubConnBLE.F_IsVersion13())
                                {
                                    // On version 13 a limit of 0 always passes. The
                                    // N_ALARM_LIMIT_ALWAYS_1FF limit passes only at zero density.
                                    // Any other limit compares the raw density and limit, so
                                    // density 19 against limit 20 passes and 20 against 20 fails.
                                    if (_pTmpLogAF50AD.AlarmLimit == 0)
                                    {
                                        _ret = true;
                                    }
                                    else if (_pTmpLogAF50AD.AlarmLimit == N_ALARM_LIMIT_ALWAYS_1FF)
                                    {
                                        _ret = (_pTmpLogAF50AD.Density == 0);
                                    }
                                    else
                                    {
                                        _ret = _pTmpLogAF50AD.Density < _pTmpLogAF50AD.AlarmLimit;
                                    }
                                }
                                else if (_pTmpLogAF50AD.AlarmLimit == 15)
                                {
                                    // Before version 13, a limit value of 15 passes only when the
                                    // density is exactly 0, and a limit of 0 always passes.
                                    _ret = _pTmpLogAF50AD.Density == 0;
                                }
                                else if (_pTmpLogAF50AD.AlarmLimit == 0)
                                {
                                    _ret = true;
                                }                               
                                else
                                {
                                    // Both values are formatted in the combo box unit and parsed
                                    // back with the current culture before comparing. On version
                                    // 11 this unit can differ from the one shown in the alarm and
                                    // density cells. Limit 0.020 against density 0.019 passes, and
                                    // equal values fail.
                                    float fAlarmLimit = float.Parse(GetAlarmLevelAsString(_nUnit, _pTmpLogAF50AD.AlarmLimit, false));
                                    float fDensity = float.Parse(ConvertDensityAsString(_nUnit, _nBbr, _pTmpLogAF50AD.Density, false));
                                    _ret = fAlarmLimit > fDensity;
                                }

                                // Pass and fail texts come from SA_TEST_RESULT_TXT_50AD, indexed
                                // by the language result enum, and each outcome bumps its counter.
                                if (_ret == true)
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)_DEF_LANG._DEF_TEST_RESULT.PASSED];
                                    numPasses++;
                                }
                                else
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)_DEF_LANG._DEF_TEST_RESULT.FAILED];
                                    numFailures++;
                                }
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U425_DENSITY[0]))
                        {
                            if(_pTmpLogAF50AD.Error != AF50AD_TestLog.ErrorCode.NO_ERROR)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U446_NA);
                                _tmpRow.Cells[hiddenColumnDensity].Value = 0;
                                _tmpRow.Cells[hiddenColumnDensityType].Value = 0;
                            }
                            else if ((int)_pTmpLogAF50AD.BlowType <= 5)
                            {
                                // Only mouthpiece-range blow types show a density. The unit choice
                                // follows the same version rules as the alarm limit, except that
                                // version 11 uses the record's own BBR here.
                                if (SubConnBLE.F_IsVersion13())
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = FormatDeviceValueAsString(_pTmpLogAF50AD.Density, _pTmpLogAF50AD.DecimalPlace, _pTmpLogAF50AD.Unit, false);
                                }
                                else if (SubConnBLE.F_IsVersion11()
                                    && _pTmpLogAF50AD.Unit >= 0 && _pTmpLogAF50AD.Unit <= 5)
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = ConvertDensityAsString(_pTmpLogAF50AD.Unit, _pTmpLogAF50AD.BBR, _pTmpLogAF50AD.Density, false);
                                }
                                else
                                    _tmpRow.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = ConvertDensityAsString(_nUnit, _nBbr, _pTmpLogAF50AD.Density, false);

                                // The hidden columns hold the raw density and a type value of 2
                                // for rows that show a density. Error and funnel rows store 0 in
                                // both, which lets later code tell the cases apart without parsing
                                // the text.
                                _tmpRow.Cells[hiddenColumnDensity].Value = _pTmpLogAF50AD.Density;
                                _tmpRow.Cells[hiddenColumnDensityType].Value = 2;
                            }
                            else
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U446_NA);
                                _tmpRow.Cells[hiddenColumnDensity].Value = 0;
                                _tmpRow.Cells[hiddenColumnDensityType].Value = 0;
                            }
                        }

                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_S410_UNIT[0]))
                        {
                            // The record's unit is used on version 11 or 13 only when it is
                            // between 0 and 5. Otherwise the combo box index is used, matching the
                            // fallback in the cells above.
                            int _nCurUnit = (SubConnBLE.F_IsVersion13() || SubConnBLE.F_IsVersion11())
                                && _pTmpLogAF50AD.Unit >= 0 && _pTmpLogAF50AD.Unit <= 5
                                ? (int)_pTmpLogAF50AD.Unit
                                : _nUnit;
                            _tmpRow.Cells[_DEF_LANG.ID_S410_UNIT[0]].Value = GetUnitSuffix(_nCurUnit, true);
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U431_TEST_DATE[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U431_TEST_DATE[0]].Value = FormatCurrentUiDate(_pTmpLogAF50AD.Datetime);
                            // minTestDate and maxTestDate only widen here, by date with the time
                            // dropped. They are updated only when the date column exists.
                            if (DateTime.Compare(_pTmpLogAF50AD.Datetime.Date, minTestDate) < 0)
                            {
                                minTestDate = _pTmpLogAF50AD.Datetime.Date;
                            }
                            if (DateTime.Compare(_pTmpLogAF50AD.Datetime.Date, maxTestDate) > 0)
                            {
                                maxTestDate = _pTmpLogAF50AD.Datetime.Date;
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U433_TEST_TIME[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U433_TEST_TIME[0]].Value = _pTmpLogAF50AD.Datetime.ToString("HH:mm");
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U490_UNIT_MODEL[0]))
                        {
                            // The model column is hidden on version 11 and shown with an empty
                            // cell otherwise. Its visibility is set again for every new row.
                            if (SubConnBLE.F_IsVersion11())
                            {
                                DGV_TestLog.Columns[_DEF_LANG.ID_U490_UNIT_MODEL[0]].Visible = false;
                            }
                            else
                            {
                                DGV_TestLog.Columns[_DEF_LANG.ID_U490_UNIT_MODEL[0]].Visible = true;
                                _tmpRow.Cells[_DEF_LANG.ID_U490_UNIT_MODEL[0]].Value = "";
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U480_SERIAL_NUMBER[0]))
                        {
                            // The serial bytes are decoded as ASCII from the shared device info,
                            // so every row in a call gets the same serial number.
                            string serialNumber = Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number);
                            // The serial is blanked if any character is outside printable ASCII
                            // 0x20 to 0x7E. A buffer padded with zero bytes decodes to '\0'
                            // characters, so the whole serial shows as empty rather than trimmed.
                            if (string.IsNullOrEmpty(serialNumber) || string.IsNullOrWhiteSpace(serialNumber)
                                    || !serialNumber.All(c => (c >= 0x20 && c <= 0x7E)))
                            {
                                serialNumber = "";
                            }
                            _tmpRow.Cells[_DEF_LANG.ID_U480_SERIAL_NUMBER[0]].Value = serialNumber;
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U470_CAL_DATE[0]))
                        {
                            // The year is stored as an offset from 2000. An invalid month or day
                            // makes the DateTime constructor throw, and the cell is then left
                            // blank.
                            try
                            {
                                // The date is formatted with the language's date pattern but
                                // English culture, so month names and digits do not follow the
                                // system locale.
                                _tmpRow.Cells[_DEF_LANG.ID_U470_CAL_DATE[0]].Value = (new DateTime(2000 + SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Year, (int)SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month, (int)SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Day)).ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U500_FIRMWARE_VERSION[0]))
                        {
                            // The first part is the ASCII text of FW_Ver_1. The second is FW_Ver_2
                            // as at least two uppercase hex digits, so a value of 10 becomes "0A".
                            _tmpRow.Cells[_DEF_LANG.ID_U500_FIRMWARE_VERSION[0]].Value = Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info2_t.FW_Ver_1) + "." + SerialState.s_Te_AD_Device_Info2_t.FW_Ver_2.ToString("X2");
                        }
                        // m_progress may be null, in which case no progress is reported.
                        m_progress?.AddProgressCount();
                        // s_nLastReceiveLogIdx holds the highest one-based test number received so
                        // far and is never lowered here. Test number 41 raises it to at least 42.
                        if((_pTmpLogAF50AD.TestNumber + 1) > SubConnBLE.s_nLastReceiveLogIdx)
                        {
                            SubConnBLE.s_nLastReceiveLogIdx = (ushort)(_pTmpLogAF50AD.TestNumber + 1);
                        }
                        // The summary is refreshed after every new row, so the counters shown stay
                        // current while a long list is being added.
                        ApplySummary();
                    }
                    
                }
            }
        }

        /// <summary>
        /// Writes rows for TE_AD_TEST_LOG_T records. Unlike the AF50AD path, it reuses an existing
        /// row for a repeated test number and overwrites its cells. Unit, serial, model, firmware
        /// and calibration values come from the connected device's shared state rather than from
        /// the record.
        /// </summary>
        internal void F_Add_TestRow(List<TE_AD_TEST_LOG_T> _pListTestLog)
        {
            if (this.InvokeRequired)
            {
                // The list is stored in the first slot of the preallocated parameter array before
                // Invoke runs the stored callback on the UI thread with it.
                m_F_Add_TestRow_Params[0] = _pListTestLog;
                this.Invoke(m_F_Add_TestRow_CB, m_F_Add_TestRow_Params);
            }
            else
            {
                // Any exception logs its message and ends the loop. Rows already written by this
                // call stay in the grid.
                try
                {
                    TE_AD_TEST_LOG_T _pTmpLog;
                    for (int i = 0; i < _pListTestLog.Count; ++i)
                    {
                        _pTmpLog = _pListTestLog[i];

                        DataGridViewRow _tmpRow = null;

                        // An existing row is refilled in place. A cell that a branch below leaves
                        // unwritten keeps its previous value.
                        if (m_dicFullTestLogs.ContainsKey(_pTmpLog.Test_Number))
                        {
                            _tmpRow = m_dicFullTestLogs[_pTmpLog.Test_Number];
                        }
                        else
                        {
                            int _nIdx = DGV_TestLog.Rows.Add();
                            _tmpRow = DGV_TestLog.Rows[_nIdx];
                            m_dicFullTestLogs.Add(_pTmpLog.Test_Number, _tmpRow);
                        }

                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value = true;
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value = _pTmpLog.Test_Number + 1;
                        }

                        // The test type here depends only on whether the test number is even or
                        // odd. Even numbers show as mouthpiece tests and odd numbers as funnel
                        // tests. This cell is written only when the column exists.
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U450_TEST_TYPE[0]))
                        {
                            if (_pTmpLog.Test_Number % 2 == 0)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U450_TEST_TYPE[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U451_MOUTHPIECE);
                            }
                            else
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U450_TEST_TYPE[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U453_FUNNEL);
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U440_TEST_MODE[0]))
                        {
                            // Types 0 to 3 index the sampling-mode table directly. Types from 10
                            // upward show entry 10 with the code appended, so type 12 reads as
                            // that text followed by "(12)". Types 4 to 9 show just the number.
                            if (_pTmpLog.Test_Type <= 3)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = S_DIC_SAMPLING_MODE_50AD[_pTmpLog.Test_Type];
                            }
                            else if (_pTmpLog.Test_Type >= 10)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = S_DIC_SAMPLING_MODE_50AD[10] + " (" + _pTmpLog.Test_Type.ToString() + ")";
                            }
                            else
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = _pTmpLog.Test_Type.ToString();
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U420_RESULT[0]))
                        {
                            // Types 1 and 3 and types 0 and 2 share the same rule: a limit of 0,
                            // or a result below the limit, passes. Result 30 against limit 30
                            // fails.
                            if (_pTmpLog.Test_Type == 1 || _pTmpLog.Test_Type == 3)
                            {
                                if (_pTmpLog.Alarm_Limit == 0 || _pTmpLog.Test_Result < _pTmpLog.Alarm_Limit)
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)_DEF_LANG._DEF_TEST_RESULT.PASSED];
                                }
                                else
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)_DEF_LANG._DEF_TEST_RESULT.FAILED];
                                }
                            }
                            else if (_pTmpLog.Test_Type == 0 || _pTmpLog.Test_Type == 2)
                            {
                                if (_pTmpLog.Alarm_Limit == 0 || _pTmpLog.Test_Result < _pTmpLog.Alarm_Limit)
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)_DEF_LANG._DEF_TEST_RESULT.PASSED];
                                }
                                else
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)_DEF_LANG._DEF_TEST_RESULT.FAILED];
                                }

                                // Only types 0 and 2 write a density, converted with the device's
                                // measurement unit and BBR. The density is written in that format
                                // with the current culture, so 1234.5678 becomes "1,234.568" under
                                // English settings.
                                float fResult = BasicInfoPanel.F_GET_FLOAT_DENSITY_PER_UNIT(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit, _pTmpLog.Test_Result, SerialState.s_Te_AD_Device_Info2_t.BBR);
                                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U425_DENSITY[0]))
                                {
                                    _tmpRow.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = fResult.ToString("#,##0.###");
                                }
                            }
                            else if (S_DIC_ERROR_50AD.ContainsKey(_pTmpLog.Test_Type))
                            {
                                // Other types show the error text when the code is known.
                                // Otherwise the result cell is left as it was.
                                _tmpRow.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = S_DIC_ERROR_50AD[_pTmpLog.Test_Type];
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U431_TEST_DATE[0]))
                        {
                            try
                            {
                                // The year is an offset from 2000. An impossible month, day or
                                // time makes the constructor throw, and the empty catch leaves the
                                // date cell unchanged.
                                DateTime _testDateTime = new DateTime(_pTmpLog.Test_Date_Year + 2000, _pTmpLog.Test_Date_Month, _pTmpLog.Test_Date_Day, _pTmpLog.Test_Date_Hour, _pTmpLog.Test_Date_Minute, _pTmpLog.Test_Date_Second);
                                _tmpRow.Cells[_DEF_LANG.ID_U431_TEST_DATE[0]].Value = FormatCurrentUiDate(_testDateTime);
                            }
                            catch
                            {
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U433_TEST_TIME[0]))
                        {
                            try
                            {
                                // The same DateTime is rebuilt for the time cell, so an invalid
                                // stamp leaves both cells untouched. HH:mm is a 24-hour clock.
                                DateTime _testDateTime = new DateTime(_pTmpLog.Test_Date_Year + 2000, _pTmpLog.Test_Date_Month, _pTmpLog.Test_Date_Day, _pTmpLog.Test_Date_Hour, _pTmpLog.Test_Date_Minute, _pTmpLog.Test_Date_Second);
                                _tmpRow.Cells[_DEF_LANG.ID_U433_TEST_TIME[0]].Value = _testDateTime.ToString("HH:mm");
                            }
                            catch
                            {
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U750_ALARM_LIMIT[0]))
                        {
                            // The limit is formatted with the device's measurement unit, not the
                            // record's or the combo box's.
                            string _strAlarmLimit = BasicInfoPanel.F_GET_VALUE_PER_UNIT(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit, _pTmpLog.Alarm_Limit, true);

                            _tmpRow.Cells[_DEF_LANG.ID_U750_ALARM_LIMIT[0]].Value = _strAlarmLimit;
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U460_GPS[0]))
                        {
                            // Coordinates are written only when at least one is non-zero. A 0, 0
                            // pair leaves the GPS cell empty, and that empty cell is what the
                            // click handler reads as no location.
                            if (_pTmpLog.GPS1_latitude != 0 || _pTmpLog.GPS2_longitude != 0)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U460_GPS[0]].Value = _pTmpLog.GPS1_latitude + ", " + _pTmpLog.GPS2_longitude;
                            }
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U461_MAP[0]))
                        {
                            // The disabled map image marks rows without coordinates. The map cell
                            // still holds an image either way, so the click handler's null check
                            // does not filter these rows.
                            if (_pTmpLog.GPS1_latitude == 0 && _pTmpLog.GPS2_longitude == 0)
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U461_MAP[0]].Value = _DEF_IMAGE.GOOGLE_MAPS_DIS;
                            }
                            else
                            {
                                _tmpRow.Cells[_DEF_LANG.ID_U461_MAP[0]].Value = _DEF_IMAGE.GOOGLE_MAPS;
                            }
                        }

                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U470_CAL_DATE[0]))
                        {
                            // This fixed yyyy-MM-dd pattern ignores the language date format used
                            // elsewhere.
                            _tmpRow.Cells[_DEF_LANG.ID_U470_CAL_DATE[0]].Value = BasicInfoPanel.s_sCalDate.ToString("yyyy-MM-dd");
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U480_SERIAL_NUMBER[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U480_SERIAL_NUMBER[0]].Value = BasicInfoPanel.s_sSerialNumber;
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U490_UNIT_MODEL[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U490_UNIT_MODEL[0]].Value = AlcoMainForm.s_curSelectedProductName;
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U500_FIRMWARE_VERSION[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_U500_FIRMWARE_VERSION[0]].Value = BasicInfoPanel.s_sFirmwareVersion;
                        }
                        if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_S410_UNIT[0]))
                        {
                            _tmpRow.Cells[_DEF_LANG.ID_S410_UNIT[0]].Value = GetUnitSuffix(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit, true);
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Only the message is logged, not the stack, and the exception is not
                    // rethrown.
                    _SYSTEM_LOG.F_ERROR("PanelTestLog/F_Add_TestRow: " + ex.Message);
                }

            }
        }

        private void M_DGV_TestLog_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        private void M_DGV_TestLog_SelectionChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the map panel for a left click on a map cell, passing the row's time, result and
        /// GPS text.
        /// </summary>
        private void M_DGV_TestLog_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks report a negative row or column index and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            try
            {
                // Without a map column there is nothing to open. The Cells lookups by name below
                // throw if the GPS, date-time or result column is missing, and that exception is
                // caught and logged.
                if (!DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U461_MAP[0]))
                {
                    return;
                }
                if (e.ColumnIndex == DGV_TestLog.Columns[_DEF_LANG.ID_U461_MAP[0]].Index)
                {
                    if (DGV_TestLog.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                    {
                        string _gpsString = string.Empty;
                        // An empty GPS cell leaves the string empty, which is what rows recorded
                        // at 0, 0 produce.
                        if (DGV_TestLog.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U460_GPS[0]].Value != null)
                        {
                            _gpsString = DGV_TestLog.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U460_GPS[0]].Value.ToString();
                        }
                        // The map panel is brought to the front before its data is set by
                        // F_SetLogInfoToMap.
                        AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._SUB_GOOGLE_MAP, true);

                        string _timeStr = string.Empty;
                        string _resultStr = string.Empty;
                        if (DGV_TestLog.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U430_TEST_DATE_TIME[0]].Value != null)
                        {
                            _timeStr = DGV_TestLog.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U430_TEST_DATE_TIME[0]].Value.ToString();
                            // A date-time text that cannot be parsed is passed on as it is. A
                            // parseable one is reformatted with the language time pattern and
                            // English culture.
                            if (DateTime.TryParse(_timeStr, out DateTime dateTimeValue))
                            {
                                _timeStr = dateTimeValue.ToString(_DEF_VERSION.F_GetLangFormat_TIME(), _DEF_LANG.CULTURE_EN);
                            }
                        }
                        if (DGV_TestLog.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U420_RESULT[0]].Value != null)
                        {
                            _resultStr = DGV_TestLog.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U420_RESULT[0]].Value.ToString();
                        }

                        // With more than one selected row, the shared marker list is cleared
                        // first.
                        if (DGV_TestLog.SelectedRows.Count > 1)
                        {
                            SubLog_Maps.s_multiMarkList.Clear();

                            _gpsString = string.Empty;
                            // Each selected row with a GPS value overwrites the string, so only
                            // the last such entry in SelectedRows order is passed on. If none has
                            // one, the string is empty.
                            for (int i = 0; i < DGV_TestLog.SelectedRows.Count; i++)
                            {
                                if (DGV_TestLog.SelectedRows[i].Cells[_DEF_LANG.ID_U460_GPS[0]].Value != null)
                                {
                                    _gpsString = DGV_TestLog.SelectedRows[i].Cells[_DEF_LANG.ID_U460_GPS[0]].Value.ToString();
                                }
                            }
                        }

                        // The time and result still come from the clicked row, even when several
                        // rows are selected.
                        AlcoMainForm.s_instance.F_SetLogInfoToMap(_timeStr, _resultStr, _gpsString);
                    }
                }
            }
            catch(Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("PanelTestLog/dgv_CellMouseClick: " + ex.Message);
            }
        }

        /// <summary>
        /// When attached to the grid's DataError event, this handler keeps the grid from showing
        /// its default error dialog, and the bad value is not reported.
        /// </summary>
        private void M_DGV_TestLog_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Lays out the panel only while it is visible and wider than 480 pixels. Smaller or hidden
        /// states keep the previous layout.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.Width > 480)
            {
                // The border is inset 15 pixels on each side, and one more pixel keeps its right
                // and bottom edges inside the control. A 1200 by 800 control gives a border of 15,
                // 15, 1169, 769 with a bottom at 784.
                m_borderRect = new Rectangle(15, 15, this.Width - 30 - 1, this.Height - 30 - 1);

                int _panelX = m_borderRect.Left + 12;
                int _panelY = m_borderRect.Top + 12;
                int _panelW = m_borderRect.Width - 24;
                int _panelBottom = m_borderRect.Bottom - 12;
                const int FILTER_ACTION_COLUMN_GAP = 12;
                DBP_Filter.Location = new System.Drawing.Point(_panelX, _panelY);
                DBP_Filter.Size = new System.Drawing.Size(_panelW, DBP_Filter.Height);

                // The filter content is padded by GRID_RADIUS. The fixed 190-pixel action column
                // and a 12-pixel gap are subtracted to leave the width for the two filter cards.
                int _filterPad = GRID_RADIUS;
                int _filterInnerH = DBP_Filter.Height - _filterPad * 2;
                int _filterをW = 190;
                int _filterCardsW = _panelW - _filterPad * 2 - _filterをW - FILTER_ACTION_COLUMN_GAP;
                // The date card is 38 percent of the card width but never below 322 pixels. It is
                // then capped so the test-type card width cannot go negative: 1000 gives 380 and
                // 608, while 300 gives 288 and 0.
                int _dateRangeW = Math.Max(322, (int)(_filterCardsW * 0.38));
                if (_dateRangeW > _filterCardsW - FILTER_ACTION_COLUMN_GAP)
                {
                    _dateRangeW = _filterCardsW - FILTER_ACTION_COLUMN_GAP;
                }
                int _testTypesCardW = _filterCardsW - _dateRangeW - FILTER_ACTION_COLUMN_GAP;
                card_DateRange.Location = new Point(_filterPad, _filterPad);
                card_DateRange.Size = new Size(_dateRangeW, _filterInnerH);
                card_TestTypes.Location = new Point(_filterPad + _dateRangeW + FILTER_ACTION_COLUMN_GAP, _filterPad);
                card_TestTypes.Size = new Size(_testTypesCardW, _filterInnerH);

                int _filterActionsX = _panelW - _filterPad - _filterをW;
                // Apply and Clear are stacked in the action column. Each takes half of the inner
                // height after one 12-pixel gap, with integer division dropping any odd pixel.
                int _filterActionBtnH = (_filterInnerH - FILTER_ACTION_COLUMN_GAP) / 2;
                BTN_ApplyFilter.Location = new System.Drawing.Point(_filterActionsX, _filterPad);
                BTN_ApplyFilter.Size = new System.Drawing.Size(_filterをW, _filterActionBtnH);
                BTN_ClearFilter.Location = new System.Drawing.Point(_filterActionsX, _filterPad + _filterActionBtnH + FILTER_ACTION_COLUMN_GAP);
                BTN_ClearFilter.Size = new System.Drawing.Size(_filterをW, _filterActionBtnH);
                UpdateFilterActionButtonCaptions();
                LayoutFilterCards();

                const int _EXTRA_TOP_OFFSET = 12;
                // The grid starts 8 pixels below the filter panel.
                int _tableTopOffset = _panelY + DBP_Filter.Height + 8;

                int _bottomBtnH = 48;
                int _tableBottomMargin = _EXTRA_TOP_OFFSET;
                // tableH is the y coordinate where the grid ends. It leaves room for the 48-pixel
                // button row and two 12-pixel margins, so a panel bottom of 772 gives 700.
                int _tableH = _panelBottom - _bottomBtnH - _tableBottomMargin * 2;

                DGV_TestLog.Location = new System.Drawing.Point(_panelX, _tableTopOffset);
                // The height is the end minus the start. With the panel at y 27 and a 100-pixel
                // filter, the grid starts at 135 and is 565 pixels tall.
                DGV_TestLog.Size = new System.Drawing.Size(_panelW, _tableH - _tableTopOffset);
                // The grid region is rebuilt after the size changes, so its shape matches the new
                // bounds.
                UpdateTestLogGridRegion();

                if (m_btnScanLog != null)
                {
                    const int _EXPORT_GAP = 20;
                    // The three 250-pixel buttons sit 12 pixels below the grid and are centred as
                    // a 790-pixel group. With the panel at 27 and 1145 wide, the first starts at
                    // 204.
                    int _btnY = _tableH + _EXTRA_TOP_OFFSET;
                    int _btnW = 250;
                    int _btnH = _bottomBtnH;
                    int _btnTotalW = _btnW * 3 + _EXPORT_GAP * 2;
                    int _btnX = _panelX + (_panelW - _btnTotalW) / 2;

                    m_btnScanLog.Size = new System.Drawing.Size(_btnW, _btnH);
                    m_btnExportList.Size = new System.Drawing.Size(_btnW, _btnH);
                    m_btnExportTest.Size = new System.Drawing.Size(_btnW, _btnH);

                    m_btnScanLog.Location = new System.Drawing.Point(_btnX, _btnY);
                    m_btnExportList.Location = new System.Drawing.Point(_btnX + _btnW + _EXPORT_GAP, _btnY);
                    m_btnExportTest.Location = new System.Drawing.Point(_btnX + (_btnW + _EXPORT_GAP) * 2, _btnY);
                }

                // Forces a repaint so the border is redrawn at the new rectangle.
                Invalidate();

                if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                {
                    // The debug button is placed from the border bottom minus 60 pixels, at the
                    // left edge, with its count label 2 pixels above it.
                    int debugBtnY = m_borderRect.Bottom - 12 - _bottomBtnH;
                    btnDark_DebugEvent.Location = new Point(_panelX, debugBtnY);
                    btnDark_DebugEvent.Size = new Size(80, _bottomBtnH);
                    lbl_Count.Location = new Point(_panelX, debugBtnY - lbl_Count.Height - 2);
                }
            }
        }

    }

}
