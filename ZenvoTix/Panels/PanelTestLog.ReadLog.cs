/*
 * Reads breath test logs from the connected device into the panel's grid, deletes them, generates
 * dummy rows for debugging, and formats measured values as text. For products listed in
 * DeviceHelper.s_supportedDevices, the read button hands a chosen range to a Device object. For
 * other products over BLE it starts m_bgwScanWorker, which requests logs per sample type and
 * watches SubConnBLE's static receive state to tell when each pass is done. formBaseScanLog and
 * m_progress are shared between the UI thread and the workers, and the worker clears the form
 * reference when it finishes. Control state goes through EnableReadButton, which also closes any
 * open progress form, so it must run before a new progress form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZenvoTix.Devices;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.Utils;

namespace ZenvoTix.Panels
{
  public partial class PanelTestLog : UserControl
  {
    /// <summary>
    /// Starts a log read after checking that there is something to read and letting the user pick a
    /// range in a scan dialog. Supported products are read through their Device object on this
    /// thread. Other products need an idle m_bgwScanWorker and take a different path for each
    /// connection type. Any exception is only written to the system log.
    /// </summary>
    private void M_btnSky_ReadLog_MouseClick(object sender, MouseEventArgs e)
    {
      try
      {
        if (Enumerable.Contains<string>((IEnumerable<string>) DeviceHelper.s_supportedDevices, AlcoMainForm.s_curSelectedProductName))
        {
          // A non-positive count stops here with a no-items message, before any state is cleared.
          if (this.totalNumTestLogs <= 0)
          {
            new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U550_NO_ITEMS)).ShowDialog();
            return;
          }
          BaseScanLogForm scanLogForm = new BaseScanLogForm(this.totalNumTestLogs);
          // The dialog title depends only on whether the current language code is pl.
          if (LanguageFile.s_currentLanguageCode == "pl")
            scanLogForm.Text = "Zakres danych";
          else
            scanLogForm.Text = "Information";
          if (scanLogForm.ShowDialog() != DialogResult.OK)
            return;
          // A progress form left over from an earlier read is closed, so only one exists at a
          // time.
          if (this.m_progress != null)
          {
            this.m_progress.Close();
            this.m_progress = (BaseProgressForm) null;
          }
          this.ClearTestLogs(false);
          this.ClearSummaryVariables();
          // Controls are disabled before the new progress form is created, because
          // EnableReadButton closes whatever form m_progress holds at that moment.
          this.EnableReadButton(false);
          if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
            this.F_SET_DEBUG_ENABLE(false);
          Device device = DeviceHelper.GetDevice(AlcoMainForm.s_curSelectedProductName, false, false);
          this.m_progress = new BaseProgressForm();
          if (scanLogForm.IsScanByIndex)
          {
            var range = scanLogForm.IndexRange;
            int startIndex = range.Item1;
            int endIndex = range.Item2;
            // The index range is inclusive, so (10, 25) gives a total of 16. All-logs and date
            // scans use the device's full log count as the bound.
            this.m_progress.SetTotalCount(endIndex - startIndex + 1);
          }
          else
            this.m_progress.SetTotalCount(device.NumTotalTestLogs);
          this.m_progress.EnableCancelButton(false);
          this.m_progress.Show();
          // Exactly one GetTestLogs overload is called, matching the mode chosen in the dialog.
          if (scanLogForm.IsScanByIndex)
          {
            var range = scanLogForm.IndexRange;
            int start = range.Item1;
            int end = range.Item2;
            device.GetTestLogs(start, end, true);
          }
          else if (scanLogForm.IsScanByDate)
          {
            var range = scanLogForm.DateRange;
            DateTime start = range.Item1;
            DateTime end = range.Item2;
            device.GetTestLogs(start, end, true);
          }
          else
            device.GetTestLogs(true);
        }
        else if (!this.m_bgwScanWorker.IsBusy)
        {
          // This branch is reached only when m_bgwScanWorker is idle, so a click during a running
          // scan is ignored. A leftover progress form is closed first.
          if (this.m_progress != null)
          {
            this.m_progress.Close();
            this.m_progress = (BaseProgressForm) null;
          }
          // A filtered grid shows fewer rows than m_dicFullTestLogs holds. Copying all rows back
          // restores the unfiltered view before the read starts.
          if (this.DGV_TestLog.RowCount != this.m_dicFullTestLogs.Count)
            this.F_FilterCopyAll();
          // The per-type log counts come from the device info last stored in SerialState. If both
          // are zero, there is nothing to read.
          int nTotalNumMP = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece;
          int nTotalNumFunnel = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel;
          if (nTotalNumMP == 0 && nTotalNumFunnel == 0)
          {
            new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U550_NO_ITEMS)).ShowDialog();
            return;
          }
          if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
            this.F_SET_DEBUG_ENABLE(false);
          this.EnableReadButton(false);
          if (PanelConnect.s_curConnType == EN_CONN_TYPE.BLE)
          {
            // totalToScan stays 0 if none of the selections below matches.
            int totalToScan = 0;
            this.formBaseScanLog = new BaseScanLogForm(nTotalNumMP, nTotalNumFunnel);
            if (LanguageFile.s_currentLanguageCode == "pl")
              this.formBaseScanLog.Text = "Zakres danych";
            else
              this.formBaseScanLog.Text = "Information";
            // Cancelling the dialog re-enables the controls and drops the form here, because the
            // worker that would normally clear it is never started.
            if (this.formBaseScanLog.ShowDialog() != DialogResult.OK)
            {
              this.EnableReadButton(true);
              this.formBaseScanLog = (BaseScanLogForm) null;
              return;
            }
            this.ClearTestLogs(false);
            // This count is only a first bound for the progress form. With both types selected it
            // is the larger count, e.g. 40 mouthpiece and 15 funnel give 40. The worker replaces
            // it with its own total (55 in that case) before sending any request.
            if (this.formBaseScanLog.IsScanAll || this.formBaseScanLog.IsScanByDate)
            {
              if (this.formBaseScanLog.IsMouthpiece && this.formBaseScanLog.IsFunnel)
                totalToScan = (ushort) Math.Max(nTotalNumMP, nTotalNumFunnel);
              else if (this.formBaseScanLog.IsMouthpiece)
                totalToScan = (ushort) nTotalNumMP;
              else if (this.formBaseScanLog.IsFunnel)
                totalToScan = (ushort) nTotalNumFunnel;
            }
            else if (this.formBaseScanLog.IsScanByIndex)
            {
              // IndexRange is inclusive, e.g. (1, 30) gives 30. The worker clamps the range later;
              // this count does not.
              var range = this.formBaseScanLog.IndexRange;
              int startIndex = range.Item1;
              totalToScan = (ushort) (range.Item2 - startIndex + 1);
            }
            if (this.m_progress != null)
            {
              this.m_progress.Close();
              this.m_progress = (BaseProgressForm) null;
            }
            this.m_progress = new BaseProgressForm();
            this.m_progress.SetTotalCount(totalToScan);
            this.m_progress.Show();
            // The worker reads its choices from formBaseScanLog, so that field must stay set until
            // the worker runs. The worker clears it when it ends.
            this.m_bgwScanWorker.RunWorkerAsync();
          }
          else if (PanelConnect.s_curConnType == EN_CONN_TYPE.BLUETOOTH)
          {
            // The classic serial path uses a fixed progress bound and sends one fixed eight-byte
            // request through SubConnSerial. No dialog is shown and no worker is started.
            this.m_progress = new BaseProgressForm();
            this.m_progress.SetTotalCount(2000);
            this.m_progress.Show();
            SubConnSerial.s_self.SendPacketNew(new byte[8]
            {
              (byte) 204,
              (byte) 221,
              (byte) 0,
              (byte) 0,
              (byte) 0,
              byte.MaxValue,
              byte.MaxValue,
              byte.MaxValue
            }, (byte[]) null, true);
          }
        }
      }
      catch (Exception ex)
      {
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("PanelTestLog/ReadLog_Click: " + ex.Message);
      }
    }

    /// <summary>
    /// Runs on m_bgwScanWorker. For Device-based products it only watches for cancellation. For
    /// other products it sends BLE read requests, first for mouthpiece logs (pass 0) and then for
    /// funnel logs (pass 1), and reports completion to the UI thread. Both branches close the
    /// progress form and re-enable the debug button in their finally blocks.
    /// </summary>
    private void ScanWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      if (Enumerable.Contains<string>((IEnumerable<string>) DeviceHelper.s_supportedDevices, AlcoMainForm.s_curSelectedProductName))
      {
        try
        {
          // Polls every 100 ms. A cancel on the progress form tells the Device to stop and
          // restores the controls.
          while (!this.m_bgwScanWorker.CancellationPending)
          {
            Thread.Sleep(100);
            if (this.m_progress != null && this.m_progress._isCanceled)
            {
              DeviceHelper.GetDevice(AlcoMainForm.s_curSelectedProductName, false, false).Cancel();
              this.EnableReadButton(true);
              break;
            }
          }
          return;
        }
        catch (Exception ex)
        {
          FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("PanelTestLog/ScanWorker_DoWork: " + ex.Message);
          return;
        }
        finally
        {
          // finally runs on normal exit, on cancel and on exception, so an open progress form is
          // closed through the UI-thread helper in every case.
          if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
            this.F_SET_DEBUG_ENABLE(true);
          if (this.m_progress != null)
            this.F_CloseProgressForm();
        }
      }
      else
      {
        try
        {
          // The selections are copied from the dialog once at the start, so later changes to the
          // form are not seen.
          bool isMouthpiece = this.formBaseScanLog.IsMouthpiece;
          bool isFunnel = this.formBaseScanLog.IsFunnel;
          bool isBoth = this.formBaseScanLog.IsBoth;
          bool isScanAll = this.formBaseScanLog.IsScanAll;
          bool isScanByDate = this.formBaseScanLog.IsScanByDate;
          bool isScanByIndex = this.formBaseScanLog.IsScanByIndex;
          int numMouthpiece;
          int numFunnel;
          int totalToScan;
          int startMouthpiece;
          int startFunnel;
          int endMouthpiece;
          int endFunnel;
          DateTime funnelStartDate = DateTime.MinValue;
          DateTime funnelEndDate = DateTime.MinValue;
          DateTime mouthpieceStartDate = DateTime.MinValue;
          DateTime mouthpieceEndDate = DateTime.MinValue;
          // Each mode fills in 0-based start and end indexes and a count for each type. An
          // unselected type gets a count of 0 or is skipped inside the loop.
          if (isScanAll)
          {
            numMouthpiece = isBoth | isMouthpiece ? this.formBaseScanLog.TotalNumMP : 0;
            numFunnel = isBoth | isFunnel ? this.formBaseScanLog.TotalNumFunnel : 0;
            totalToScan = numMouthpiece + numFunnel;
            startMouthpiece = 0;
            startFunnel = 0;
            // With a count of 0 the end is -1, so start <= end fails and the pass stops at the
            // zero-count check.
            endMouthpiece = numMouthpiece - 1;
            endFunnel = numFunnel - 1;
          }
          else if (isScanByIndex)
          {
            // The dialog range is 1-based and inclusive. An unselected type gets (1, 0), which
            // becomes the empty 0-based range (0, -1).
            ValueTuple<int, int> mouthpieceRange;
            if (!(isBoth | isMouthpiece))
              mouthpieceRange = new ValueTuple<int, int>(1, 0);
            else
              mouthpieceRange = this.formBaseScanLog.IndexRange;
            // Clamping keeps the range inside the stored count. With (5, 30) and 20 mouthpiece
            // logs, the end becomes 20; a start beyond the count becomes count + 1, which leaves
            // the range empty. After the decrements, (5, 20) becomes (4, 19), a count of 16.
            if (mouthpieceRange.Item2 > this.formBaseScanLog.TotalNumMP)
              mouthpieceRange.Item2 = this.formBaseScanLog.TotalNumMP;
            if (mouthpieceRange.Item1 > this.formBaseScanLog.TotalNumMP)
              mouthpieceRange.Item1 = this.formBaseScanLog.TotalNumMP + 1;
            --mouthpieceRange.Item1;
            --mouthpieceRange.Item2;
            startMouthpiece = mouthpieceRange.Item1;
            endMouthpiece = mouthpieceRange.Item2;
            ValueTuple<int, int> funnelRange;
            if (!(isBoth | isFunnel))
              funnelRange = new ValueTuple<int, int>(1, 0);
            else
              funnelRange = this.formBaseScanLog.IndexRange;
            // The same clamp applies to funnel logs. With (5, 30) and 3 funnel logs, the end
            // becomes 3 and the start 4, which gives (3, 2) after the decrements and a count of 0.
            if (funnelRange.Item2 > this.formBaseScanLog.TotalNumFunnel)
              funnelRange.Item2 = this.formBaseScanLog.TotalNumFunnel;
            if (funnelRange.Item1 > this.formBaseScanLog.TotalNumFunnel)
              funnelRange.Item1 = this.formBaseScanLog.TotalNumFunnel + 1;
            --funnelRange.Item1;
            --funnelRange.Item2;
            startFunnel = funnelRange.Item1;
            endFunnel = funnelRange.Item2;
            numMouthpiece = endMouthpiece - startMouthpiece + 1;
            numFunnel = endFunnel - startFunnel + 1;
            totalToScan = numMouthpiece + numFunnel;
          }
          else
          {
            // Date mode uses the full stored counts as the progress total. The index variables are
            // set to 0 because these requests go by date.
            numMouthpiece = isBoth | isMouthpiece ? this.formBaseScanLog.TotalNumMP : 0;
            numFunnel = isBoth | isFunnel ? this.formBaseScanLog.TotalNumFunnel : 0;
            totalToScan = numMouthpiece + numFunnel;
            // An unselected type gets a MinValue pair, and the selection check inside the loop
            // skips its pass.
            ValueTuple<DateTime, DateTime> mouthpieceRange;
            if (!(isBoth | isMouthpiece))
              mouthpieceRange = new ValueTuple<DateTime, DateTime>(DateTime.MinValue, DateTime.MinValue);
            else
              mouthpieceRange = this.formBaseScanLog.DateRange;
            mouthpieceStartDate = mouthpieceRange.Item1;
            mouthpieceEndDate = mouthpieceRange.Item2;
            ValueTuple<DateTime, DateTime> funnelRange;
            if (!(isBoth | isFunnel))
              funnelRange = new ValueTuple<DateTime, DateTime>(DateTime.MinValue, DateTime.MinValue);
            else
              funnelRange = this.formBaseScanLog.DateRange;
            funnelStartDate = funnelRange.Item1;
            funnelEndDate = funnelRange.Item2;
            startMouthpiece = endMouthpiece = 0;
            startFunnel = endFunnel = 0;
          }
          // Replaces the bound set by the click handler with the total computed here.
          this.m_progress.SetTotalCount(totalToScan);
          this.ClearSummaryVariables();
          // s_testNumberStartIndex starts at 0 for the mouthpiece pass. At the end of that pass it
          // is set to a value that carries into the funnel pass.
          SubConnBLE.s_testNumberStartIndex = (ushort) 0;
          for (int index = 0; index < 2; ++index)
          {
            int start = index == 0 ? startMouthpiece : startFunnel;
            int end = index == 0 ? endMouthpiece : endFunnel;
            DateTime startDate = index == 0 ? mouthpieceStartDate : funnelStartDate;
            DateTime endDate = index == 0 ? mouthpieceEndDate : funnelEndDate;
            bool requestSent = false;
            // Receive state is reset for each pass so values left from the previous pass cannot
            // end this one early. The index check needs s_nLastReceiveLogIdx to climb again, and
            // date mode waits for s_continuationByte to turn false again.
            SubConnBLE.s_nLastReceiveLogIdx = (ushort) 0;
            SubConnBLE.s_continuationByte = true;
            while (!this.m_bgwScanWorker.CancellationPending)
            {
              // The 10 ms sleep paces both the chunk sends and the completion polling.
              Thread.Sleep(10);
              if (this.m_progress != null && this.m_progress._isCanceled)
              {
                // On cancel, requests still queued for sending are dropped under the queue's lock,
                // and this pass ends. The flag stays set, so the funnel pass also ends at its
                // first check, and completion is still reported.
                lock (SubConnBLE.s_queueBufSend)
                {
                  SubConnBLE.s_queueBufSend.Clear();
                  break;
                }
              }
              else if (isScanByDate)
              {
                // Date mode sends one request per selected type, then waits until
                // s_continuationByte is cleared, which ends the pass.
                if (index == 0 && !isMouthpiece && !isBoth || index == 1 && !isFunnel && !isBoth)
                  break;
                if (!requestSent)
                {
                  SubConnBLE.s_self.F_SendPacketReadLog(startDate, endDate, index == 0);
                  requestSent = true;
                  continue;
                }
                else
                {
                  if (!SubConnBLE.s_continuationByte)
                  {
                    // After the mouthpiece pass, the last received index is carried into
                    // s_testNumberStartIndex.
                    if (index != 0)
                      break;
                    SubConnBLE.s_testNumberStartIndex = SubConnBLE.s_nLastReceiveLogIdx;
                    break;
                  }
                  continue;
                }
              }
              // All-logs and index modes skip a type that has no logs to read.
              if (index == 0 && numMouthpiece == 0 || index == 1 && numFunnel == 0)
                break;
              if (start <= end)
              {
                // Requests go out in chunks of 24 or 27 logs, depending on
                // SubConnBLE.F_IsVersion11, one chunk per iteration and without waiting for
                // replies. With start 0, end 59 and a chunk of 24, the requests are (0,24),
                // (24,24) and then the tail (48,12), which leaves start at 60.
                ushort chunkSize = SubConnBLE.F_IsVersion11() ? (ushort) 24 : (ushort) 27;
                if (start + (int) chunkSize - 1 <= end)
                {
                  SubConnBLE.s_self.F_SendPacketReadLog((ushort) start, chunkSize, index == 0);
                  start += (int) chunkSize;
                }
                else
                {
                  SubConnBLE.s_self.F_SendPacketReadLog((ushort) start, (ushort) (end - start + 1), index == 0);
                  start = end + 1;
                }
              }
              else if (start <= (int) SubConnBLE.s_nLastReceiveLogIdx)
              {
                // Once every chunk is sent, the pass waits until s_nLastReceiveLogIdx reaches the
                // next unrequested index, which is 60 in the example above. The mouthpiece pass
                // then stores its count in s_testNumberStartIndex.
                if (index != 0)
                  break;
                SubConnBLE.s_testNumberStartIndex = (ushort) numMouthpiece;
                break;
              }
            }
          }
          // Reached after both passes, including after a cancel. It re-enables the controls on the
          // UI thread.
          this.OnScanLogCompleted(true);
          return;
        }
        catch (Exception ex)
        {
          FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("PanelTestLog/bgwReadLog_DoWork: " + ex.Message);
          return;
        }
        finally
        {
          if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
            this.F_SET_DEBUG_ENABLE(true);
          if (this.m_progress != null)
            this.F_CloseProgressForm();
          // Clearing formBaseScanLog ends this scan's use of the dialog; the next BLE read creates
          // a new one.
          this.formBaseScanLog = (BaseScanLogForm) null;
        }
      }
    }

    /// <summary>
    /// Closes and clears m_progress on the UI thread; from a worker it calls itself again
    /// synchronously through Invoke. The null check runs on the UI thread, so a form already closed
    /// elsewhere is skipped.
    /// </summary>
    private void F_CloseProgressForm()
    {
      if (this.InvokeRequired)
        this.Invoke((Delegate) new PanelTestLog.CB_CloseProgressForm(this.F_CloseProgressForm));
      else
      {
        if (this.m_progress == null)
          return;
        this.m_progress.Close();
        this.m_progress = (BaseProgressForm) null;
      }
    }

    /// <summary>
    /// Logs are deleted only when _DEF_VERSION.SET_USE_DELETE_LOG_BTN is set and the user confirms
    /// with OK.
    /// </summary>
    private void M_btnSky_DelLog_MouseClick(object sender, MouseEventArgs e)
    {
      if (!_DEF_VERSION.SET_USE_DELETE_LOG_BTN || new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U530_LOG_DEL_CONFIRM) + Environment.NewLine + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U540_LOG_DEL_PRESS_OK), MessageButtons.OKCancel).ShowDialog() != DialogResult.OK)
        return;
      try
      {
        if (this.m_bgwDeleteWorker.IsBusy)
          return;
        // Sends the fixed delete command with _BUF_DEL_LOG, starts the delete worker and disables
        // the controls. If the worker is busy, the click does nothing. The worker re-enables the
        // controls through Invoke, which waits for this handler to return, so the disable here
        // always happens first.
        SubConnBLE.s_self.SendCommandPacket((byte) 87, (byte) 5, PanelTestLog._BUF_DEL_LOG);
        this.m_bgwDeleteWorker.RunWorkerAsync();
        this.EnableReadButton(false);
      }
      catch (Exception ex)
      {
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("PanelTestLog/DelLog_Click: " + ex.Message);
      }
    }

    /// <summary>
    /// Waits 10 ms once and re-enables the controls. The loop always breaks after its first pass,
    /// and it does nothing at all if cancellation is already pending.
    /// </summary>
    private void DeleteWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        while (!this.m_bgwDeleteWorker.CancellationPending)
        {
          Thread.Sleep(10);
          this.EnableReadButton(true);
          break;
        }
      }
      catch (Exception ex)
      {
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("PanelTestLog/DelLog_Click: " + ex.Message);
      }
    }

    /// <summary>
    /// Finishes a scan on the UI thread, calling itself again through Invoke when run from a
    /// worker. On success, if the grid has a column named _DEF_LANG.ID_U409_SELECT[0], it sets
    /// m_selectAllChecked and repaints that column so the header shows the new state. The controls
    /// are re-enabled in either case.
    /// </summary>
    internal void OnScanLogCompleted(bool p_success)
    {
      if (this.InvokeRequired)
        this.Invoke((Delegate) new PanelTestLog.OnScanLogCompletedCallback(this.OnScanLogCompleted), (object) p_success);
      else
      {
        if (p_success && this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
        {
          this.m_selectAllChecked = true;
          int index = this.DGV_TestLog.Columns[_DEF_LANG.ID_U409_SELECT[0]].Index;
          this.DGV_TestLog.InvalidateColumn(index);
          this.DGV_TestLog.Refresh();
        }
        this.EnableReadButton(true);
      }
    }

    /// <summary>
    /// Switches the panel between reading and idle. It closes any progress form, then sets the read
    /// and delete buttons, the menu icons, the grid and the language box to the given state. It
    /// runs on the UI thread, calling itself through Invoke from workers. Any exception is
    /// swallowed, so the controls after the failing step keep their old state.
    /// </summary>
    internal void EnableReadButton(bool _enabled)
    {
      if (this.InvokeRequired)
        this.Invoke((Delegate) new PanelTestLog.F_EnableReadLogButton_CB(this.EnableReadButton), (object) _enabled);
      else
      {
        try
        {
          // The progress form is closed on both enable and disable, so a form shown before this
          // call is lost.
          if (this.m_progress != null)
          {
            this.m_progress.Hide();
            this.m_progress.Close();
            this.m_progress = (BaseProgressForm) null;
          }
          this.BTNSky_ReadLog.P_Enabled = this.BTNSky_DelLog.P_Enabled = _enabled;
          SubPanelMenu.s_instance.ActivateMenuIconsAll(_enabled);
          // When DEBUG_PACKET_POPUP_ON is set, lbl_Count is cleared and is visible only while the
          // controls are disabled.
          if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
          {
            this.lbl_Count.Text = string.Empty;
            this.lbl_Count.Visible = !_enabled;
          }
          this.DGV_TestLog.Enabled = _enabled;
          AlcoMainForm.s_instance.ActivateLanguageComboBox(_enabled);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Toggles dummy data generation when DEBUG_PACKET_POPUP_ON is set. When idle, it asks for a
    /// row count in C_DEBUG_LOG_EVENT and starts debugWorker. When running, it requests cancel,
    /// which the generating loops check on every row. Exceptions are swallowed.
    /// </summary>
    private void M_btnDark_DebugEvent_MouseClick(object sender, MouseEventArgs e)
    {
      try
      {
        if (!_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
          return;
        GC.Collect();
        if (!this.m_bDebugRunning)
        {
          C_DEBUG_LOG_EVENT debugLogEvent = new C_DEBUG_LOG_EVENT();
          if (debugLogEvent.ShowDialog() != DialogResult.OK || this.debugWorker.IsBusy)
            return;
          // Restores the full, unfiltered grid before the dummy rows are appended.
          if (this.DGV_TestLog.RowCount != this.m_dicFullTestLogs.Count)
            this.F_FilterCopyAll();
          this.debugWorker.RunWorkerAsync();
        }
        else
        {
          if (!this.debugWorker.IsBusy)
            return;
          this.debugWorker.CancelAsync();
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Runs on debugWorker. It switches the debug button to its running state, disables the read
    /// controls, generates C_DEBUG_LOG_EVENT.s_count rows, and then restores both.
    /// </summary>
    private void DebugWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      this.F_SET_DEBUG_STOP(false);
      this.EnableReadButton(false);
      this.F_DEBUG_DATA(C_DEBUG_LOG_EVENT.s_count);
      this.F_SET_DEBUG_STOP(true);
      this.EnableReadButton(true);
    }

    private void F_SET_DEBUG_ENABLE(bool _enabled)
    {
      if (this.InvokeRequired)
        this.Invoke((Delegate) new PanelTestLog.CB_SET_DEBUG_ENABLE(this.F_SET_DEBUG_ENABLE), (object) _enabled);
      else
        this.btnDark_DebugEvent.P_Enabled = _enabled;
    }

    /// <summary>
    /// The argument is inverted. true marks the stopped state: the button shows TEST in the normal
    /// color and m_bDebugRunning is cleared. false shows a red STOP and sets m_bDebugRunning.
    /// </summary>
    private void F_SET_DEBUG_STOP(bool _debugON)
    {
      if (this.InvokeRequired)
        this.Invoke((Delegate) new PanelTestLog.F_SET_DEBUG_STOP_CB(this.F_SET_DEBUG_STOP), (object) _debugON);
      else
      {
        this.m_bDebugRunning = !_debugON;
        if (_debugON)
        {
          this.btnDark_DebugEvent.F_SetText("TEST");
          this.btnDark_DebugEvent.F_SetForeColor(_DEF_COLOR.TEXT_SKY);
        }
        else
        {
          this.btnDark_DebugEvent.F_SetText("STOP");
          this.btnDark_DebugEvent.F_SetForeColor(Color.Red);
        }
      }
    }

    /// <summary>
    /// Generates _rowCount dummy logs for the selected product and stops early if debugWorker is
    /// cancelled. A count of 0 or less does nothing, and any exception is shown in a message box.
    /// Dates start up to 364 days back and advance 61 minutes per row. Test numbers start at a
    /// random value below 2 * _rowCount and wrap around as ushort.
    /// </summary>
    private void F_DEBUG_DATA(int _rowCount)
    {
      try
      {
        if (_rowCount <= 0)
          return;
        System.Random random = new System.Random();
        // For this product the rows are built in batches of up to 1000. When a batch fills or the
        // last row is built, lbl_Count shows the grid's row count and the batch is cleared.
        if (AlcoMainForm.s_curSelectedProductName == "AF-100X")
        {
          List<TE_100X_TEST_LOG_T> te100xTestLogList = new List<TE_100X_TEST_LOG_T>();
          DateTime testDate = DateTime.Now.AddDays((double) -random.Next(365));
          ushort testNumber = (ushort) random.Next(1, _rowCount * 2);
          for (int index = 0; index < _rowCount && !this.debugWorker.CancellationPending; ++index)
          {
            TE_100X_TEST_LOG_T te100xTestLog = new TE_100X_TEST_LOG_T();
            te100xTestLog.TestNumber = testNumber++;
            te100xTestLog.Density = (ushort) random.Next(0, 901);
            te100xTestLog.WarnLevel = (ushort) random.Next(0, 8);
            testDate = testDate.AddHours(1.0).AddMinutes(1.0);
            te100xTestLog.Datetime = testDate;
            te100xTestLog.IsPassive = (int) testNumber % 2 == 1;
            te100xTestLog.BatteryLevel = (byte) random.Next(0, 8);
            te100xTestLogList.Add(te100xTestLog);
            if (te100xTestLogList.Count >= 1000 || index == _rowCount - 1)
            {
              if (te100xTestLogList != null && te100xTestLogList.Count > 0)
                this.lbl_Count.Text = this.DGV_TestLog.RowCount.ToString();
              te100xTestLogList.Clear();
            }
          }
        }
        else
        {
          // DEBUG_USE_AF50AD_TEST_LOG_DUMMY switches to the AF50AD generator, which uses the same
          // Random.
          if (_DEF_VERSION.DEBUG_USE_AF50AD_TEST_LOG_DUMMY)
          {
            this.F_DEBUG_AF50AD_TEST_LOG_DATA(_rowCount, random);
            return;
          }
          List<TE_AD_TEST_LOG_T> infoList = new List<TE_AD_TEST_LOG_T>();
          DateTime testDate = DateTime.Now.AddDays((double) -random.Next(365));
          ushort testNumber = (ushort) random.Next(1, _rowCount * 2);
          List<byte> list = new List<byte>();
          // Test types cycle through the sampling-mode keys plus two extra codes, chosen by the
          // test number modulo the list length.
          list.AddRange((IEnumerable<byte>) PanelTestLog.S_DIC_SAMPLING_MODE_50AD.Keys);
          list.Add((byte) 70);
          list.Add((byte) 90);
          // Overwrites the shared device info in SerialState so the info panel matches the dummy
          // data. The mouthpiece total becomes _rowCount.
          SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month = (byte) 1;
          SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Day = (byte) 1;
          SerialState.s_Te_AD_Device_Info1_t.Serial_Number = new byte[8]
          {
            (byte) 84,
            (byte) 69,
            (byte) 83,
            (byte) 84,
            (byte) 45,
            (byte) 49,
            (byte) 50,
            (byte) 51
          };
          SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece = (ushort) _rowCount;
          SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit = (byte) random.Next(5);
          BasicInfoPanel.s_self.F_Display_Config_DeviceInfo((byte) 3);
          for (int index = 0; index < _rowCount && !this.debugWorker.CancellationPending; ++index)
          {
            TE_AD_TEST_LOG_T te_ad_test_log_t = new TE_AD_TEST_LOG_T();
            te_ad_test_log_t.Test_Number = testNumber++;
            te_ad_test_log_t.Test_Result = (ushort) random.Next(0, 1001);
            te_ad_test_log_t.Alarm_Limit = (ushort) random.Next(0, 1001);
            testDate = testDate.AddHours(1.0).AddMinutes(1.0);
            // The year is stored in one byte as an offset from 2000.
            te_ad_test_log_t.Test_Date_Year = (byte) (testDate.Year - 2000);
            te_ad_test_log_t.Test_Date_Month = (byte) testDate.Month;
            te_ad_test_log_t.Test_Date_Day = (byte) testDate.Day;
            te_ad_test_log_t.Test_Date_Hour = (byte) testDate.Hour;
            te_ad_test_log_t.Test_Date_Minute = (byte) testDate.Minute;
            te_ad_test_log_t.Test_Date_Second = (byte) testDate.Second;
            te_ad_test_log_t.Test_Type = list[(int) testNumber % list.Count];
            // Measurement_Unit is drawn again for every row, so the shared value ends up as the
            // last row's draw.
            SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit = (byte) random.Next(6);
            // Every seventh row (index 6, 13, ...) gets zero coordinates. The others get a
            // latitude in -90.0..89.9 and a longitude in -180.0..179.9.
            if (index % 7 == 6)
            {
              te_ad_test_log_t.GPS1_latitude = te_ad_test_log_t.GPS2_longitude = 0.0f;
            }
            else
            {
              te_ad_test_log_t.GPS1_latitude = (random.Next(1800) - 900) / 10f;
              te_ad_test_log_t.GPS2_longitude = (random.Next(3600) - 1800) / 10f;
            }
            // Rows are added one at a time. The list can be cleared right away because
            // F_ADD_DEBUG_ARRAY waits for the UI thread through Invoke.
            infoList.Add(te_ad_test_log_t);
            this.F_ADD_DEBUG_ARRAY(infoList);
            infoList.Clear();
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "디버그용");
      }
    }

    /// <summary>
    /// Builds AF50AD dummy logs in batches of 1000; for example, 2500 rows give batches of 1000,
    /// 1000 and 500. Each batch is added to the grid and followed by a count update. The device
    /// info is set to _rowCount mouthpiece logs and _rowCount / 2 funnel logs, with a random unit
    /// and BBR.
    /// </summary>
    private void F_DEBUG_AF50AD_TEST_LOG_DATA(int _rowCount, System.Random _random)
    {
      List<AF50AD_TestLog> list = new List<AF50AD_TestLog>();
      DateTime dateTime = DateTime.Now.AddDays((double) -_random.Next(365));
      ushort testNumber = (ushort) _random.Next(1, _rowCount * 2);
      SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month = (byte) 1;
      SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Day = (byte) 1;
      SerialState.s_Te_AD_Device_Info1_t.Serial_Number = new byte[8]
      {
        (byte) 84,
        (byte) 69,
        (byte) 83,
        (byte) 84,
        (byte) 45,
        (byte) 49,
        (byte) 50,
        (byte) 51
      };
      SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece = (ushort) _rowCount;
      SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel = (ushort) (_rowCount / 2);
      SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit = (byte) _random.Next(6);
      SerialState.s_Te_AD_Device_Info2_t.BBR = (byte) _random.Next(4);
      BasicInfoPanel.s_self.F_Display_Config_DeviceInfo((byte) 3);
      for (int index = 0; index < _rowCount && !this.debugWorker.CancellationPending; ++index)
      {
        dateTime = dateTime.AddHours(1.0).AddMinutes(1.0);
        AF50AD_TestLog test = new AF50AD_TestLog();
        test.TestNumber = testNumber++;
        test.Density = _random.Next(0, 1001);
        test.AlarmLimit = _random.Next(0, 1001);
        test.Datetime = dateTime;
        test.BlowType = (AF50AD_TestLog.BlowMode) _random.Next(0, 8);
        test.MA = (AF50AD_TestLog.MouthAlcohol) _random.Next(0, 4);
        test.BBR = _random.Next(0, 4);
        test.Unit = (byte) _random.Next(0, 6);
        // Every ninth row (index 8, 17, ...) gets a random error code from 1 to 6; all other rows
        // get NO_ERROR.
        test.Error = index % 9 == 8 ? (AF50AD_TestLog.ErrorCode) _random.Next(1, 7) : AF50AD_TestLog.ErrorCode.NO_ERROR;
        list.Add(test);
        if (list.Count >= 1000 || index == _rowCount - 1)
        {
          this.AddTestRowAF50AD(list);
          this.SetDebugLogCountText();
          list.Clear();
        }
      }
    }

    /// <summary>
    /// Sets lbl_Count to the grid's row count, passing the call to the UI thread when needed.
    /// </summary>
    private void SetDebugLogCountText()
    {
      if (this.InvokeRequired)
        this.Invoke(new Action(this.SetDebugLogCountText));
      else
        this.lbl_Count.Text = this.DGV_TestLog.RowCount.ToString();
    }

    /// <summary>
    /// Adds rows on the UI thread. From a worker it stores the list in the shared
    /// m_fADD_DEBUG_ARRAY_Params array and invokes m_CB_ADD_DEBUG_ARRAY synchronously. A null or
    /// empty list does nothing, and exceptions are swallowed.
    /// </summary>
    private void F_ADD_DEBUG_ARRAY(List<TE_AD_TEST_LOG_T> _infoList)
    {
      if (this.InvokeRequired)
      {
        this.m_fADD_DEBUG_ARRAY_Params[0] = (object) _infoList;
        this.Invoke((Delegate) this.m_CB_ADD_DEBUG_ARRAY, this.m_fADD_DEBUG_ARRAY_Params);
      }
      else
      {
        try
        {
          if (_infoList == null || _infoList.Count <= 0)
            return;
          this.F_Add_TestRow(_infoList);
          this.lbl_Count.Text = this.DGV_TestLog.RowCount.ToString();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Integer arithmetic truncates toward zero: 37 gives 333 / 5 = 66, plus 32 makes 98, and -1
    /// gives 31.
    /// </summary>
    private int ConvertToFahrenheit(int p_celsius)
    {
      return p_celsius * 9 / 5 + 32;
    }

    /// <summary>
    /// Maps unit indexes 0 to 5 to their suffixes. Index 1 gives the per-mille sign only for
    /// display and an empty string otherwise. Unknown indexes also give an empty string.
    /// </summary>
    private string GetUnitSuffix(int unitIndex, bool forDisplay = false)
    {
      switch (unitIndex)
      {
        case 0:
          return "%BAC";
        case 1:
          if (!forDisplay)
            return "";
          return "‰";
        case 2:
          return "ug/L";
        case 3:
          return "mg/L";
        case 4:
          return "mg/100mL";
        case 5:
          return "g/210L";
        default:
          return "";
      }
    }

    /// <summary>
    /// Cuts the value to decimalPlaces digits instead of rounding. For example, 0.0789 with 3
    /// places becomes 78.9, is truncated to 78, and then becomes 0.078, formatted as N3 with the
    /// current culture's separators. Negative values are truncated toward zero.
    /// </summary>
    private string FormatDecimalDown(decimal value, int decimalPlaces)
    {
      decimal num = (decimal) Math.Pow(10.0, (double) decimalPlaces);
      return (Math.Truncate(value * num) / num).ToString(string.Format("N{0}", (object) decimalPlaces));
    }

    /// <summary>
    /// Turns a raw density into text in the chosen unit. Each decimal(lo, 0, 0, false, 1) has scale
    /// 1, meaning lo / 10: 10, 10000 and 1000. num is (20 + bbrIndex) / 10, e.g. 2.1. For density
    /// 800: %BAC and g/210L give 0.080; per mille gives 0.80 (0.800 for pl); ug/L gives 380; mg/L
    /// gives 0.38; mg/100mL gives 80. Unknown units give the N/A text.
    /// </summary>
    private string ConvertDensityAsString(int unitIndex, int bbrIndex, int density, bool withUnit = false)
    {
      int decimalPlaces;
      decimal num = (decimal) (20 + bbrIndex) / new decimal(100, 0, 0, false, (byte) 1);
      SubConnBLE.F_IsVersion11();
      if (unitIndex == 0)
      {
        decimalPlaces = 3;
        string str = this.FormatDecimalDown((decimal) density / new decimal(100000, 0, 0, false, (byte) 1), decimalPlaces);
        return !withUnit ? str : str + " %BAC";
      }
      if (unitIndex == 1)
      {
        decimalPlaces = LanguageFile.s_currentLanguageCode == "pl" ? 3 : 2;
        string str = this.FormatDecimalDown((decimal) density / new decimal(10000, 0, 0, false, (byte) 1), decimalPlaces);
        return !withUnit ? str : str + " ‰";
      }
      if (unitIndex == 2)
      {
        string str = Math.Floor((decimal) density / num).ToString("#,##0");
        return !withUnit ? str : str + " ug/L";
      }
      if (unitIndex == 3)
      {
        decimalPlaces = LanguageFile.s_currentLanguageCode == "pl" ? 3 : 2;
        string str = this.FormatDecimalDown((decimal) density / num / new decimal(10000, 0, 0, false, (byte) 1), decimalPlaces);
        return !withUnit ? str : str + " mg/L";
      }
      if (unitIndex == 4)
      {
        string str = Math.Floor((decimal) density / new decimal(100, 0, 0, false, (byte) 1)).ToString("#,##0");
        return !withUnit ? str : str + " mg/100mL";
      }
      if (unitIndex != 5)
        return _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U446_NA);
      decimalPlaces = 3;
      string str1 = this.FormatDecimalDown((decimal) density / new decimal(100000, 0, 0, false, (byte) 1), decimalPlaces);
      return !withUnit ? str1 : str1 + " g/210L";
    }

    /// <summary>
    /// Places the decimal point by dividing by a power of ten, with decimalPlace clamped to 0..3;
    /// for example, 12345 with 2 gives 123.45. The N format adds the culture's group separator, so
    /// 12345 with 1 shows as 1,234.5 in an English culture. The suffix uses the display form, so
    /// unit index 1 adds the per-mille sign.
    /// </summary>
    private string FormatDeviceValueAsString(
      int value,
      int decimalPlace,
      int unitIndex,
      bool withUnit = false)
    {
      if (decimalPlace < 0)
        decimalPlace = 0;
      if (decimalPlace > 3)
        decimalPlace = 3;
      decimal num1 = (decimal) Math.Pow(10.0, (double) decimalPlace);
      decimal num2 = (decimal) value / num1;
      string str = num2.ToString(string.Format("N{0}", (object) decimalPlace));
      return !withUnit ? str : str + " " + this.GetUnitSuffix(unitIndex, true);
    }
  }
}
