/*
 * Holds the panel's shared static state and the delegate signatures its other parts use. This
 * covers a static panel reference, two byte-to-text lookup tables that start empty, a two-byte
 * buffer, painting colours for the grid and its check boxes, and callback types that take indexes,
 * flags, rows or lists of log records.
 */
using TeldaRia;
using FenvoniaCommon;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.IO.Ports;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows.Forms;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;

namespace ZenvoTix.Panels
{
    public partial class PanelTestLog : UserControl
	{
		internal static PanelTestLog s_instance;

		/// <summary>
		/// Both tables are static and start empty, so every panel instance shares whatever entries
		/// are added to them.
		/// </summary>
		private static Dictionary<byte, string> S_DIC_SAMPLING_MODE_50AD = new Dictionary<byte, string>();
		private static Dictionary<byte, string> S_DIC_ERROR_50AD = new Dictionary<byte, string>();
		/// <summary>
		/// Readonly fixes only the array reference; its two bytes can still be written, and all
		/// instances share this one buffer.
		/// </summary>
		private static readonly byte[] _BUF_DEL_LOG = new byte[2];

		private static readonly Color CLR_GRID_BORDER = ColorTranslator.FromHtml("#3A434F");
		private static readonly Color CLR_CHK_BORDER = Color.FromArgb(0, 120, 215);
		private static readonly Color CLR_CHK_FILL = Color.FromArgb(0, 120, 215);
		private static readonly Color CLR_CHK_UNCHECKED = Color.FromArgb(70, 70, 70);
		/// <summary>
		/// The alpha rises from 28 for hover to 54 for selection to 70 for both (out of 255), so
		/// the same blue tint deepens as the states combine.
		/// </summary>
		private static readonly Color CLR_ROW_HOVER_OVERLAY = Color.FromArgb(28, 104, 197, 222);
		private static readonly Color CLR_ROW_SELECTION_OVERLAY = Color.FromArgb(54, 104, 197, 222);
		private static readonly Color CLR_ROW_SELECTION_HOVER_OVERLAY = Color.FromArgb(70, 104, 197, 222);

		internal delegate void SetBBRCB(int p_index);
		internal delegate void SetMeasurementUnitCB(int p_index);
		internal delegate void SetDeviceInformationCallback(string p_infoName, object p_infoData);
		internal delegate void AddTestRowAF100XCallback(object p_testLog);
		internal delegate void AddTestRowAF50ADCallback(List<AF50AD_TestLog> _pListTestLog);

		private delegate void OnScanLogCompletedCallback(bool p_success);
		private delegate void ApplySummaryCallback();
		private delegate void CB_ADD_DEBUG_ARRAY(List<TE_AD_TEST_LOG_T> _infoList);

		private delegate void CB_CloseProgressForm();

		private delegate void F_SET_DEBUG_STOP_CB(bool _debugON);
		private delegate void F_Add_TestRow_CB(List<TE_AD_TEST_LOG_T> _pListTestLog);
		private delegate void F_EnableReadLogButton_CB(bool _enabled);
		private delegate void F_FilterAddRow_CB(DataGridViewRow _row);
		private delegate void F_FilterCopyAll_CB();
		private delegate void CB_SET_DEBUG_ENABLE(bool _enabled);
	}
}
