/*
 * Static helpers that label ranges, parse text to numbers with -1 for failure, and format the
 * service start time from shared SerialState.
 */
using FenvoniaCommon;

namespace ZenvoTix
{
    internal class _ALCO_FX
    {
        #region [ . funcals . ]
        /// <summary>
        /// Head is shown only if non-empty: (1, 10, "V", "Rate") gives "(Rate: 1~10 V)", and (1,
        /// 10, "V") gives "(1~10 V)".
        /// </summary>
        internal static string F_GetRangeString(int _val1, int _val2, string _unit, string _head = "")
        {
            string _head_ = (_head == "") ? "" : _head + ": ";
            return "(" + _head_ + _val1 + "~" + _val2 + " " + _unit + ")";
        }
        #endregion

        #region [ . convertors . ]
        internal static double F_StringValueToDouble(string _valueText)
        {
            // Empty or unparsable text leaves -1, so a genuine -1 input looks the same as a
            // failure.
            double _dS_Div100 = -1;

            if (_valueText != string.Empty)
            {
                try
                {
                    _dS_Div100 = System.Convert.ToDouble(_valueText);
                }
                catch
                {
                }
            }
            return _dS_Div100;
        }

        internal static int F_StringValueToInt(string _valueText)
        {
            // Fractions like "2.5" and out-of-range values also yield -1.
            int _dS_Div100 = -1;

            if (_valueText != string.Empty)
            {
                try
                {
                    _dS_Div100 = System.Convert.ToInt32(_valueText);
                }
                catch
                {
                }
            }
            return _dS_Div100;
        }
        internal static string F_GetServiceStartDate()
        {
            // Fields are padded to at least two digits, so 7 renders as "07"; larger values keep
            // every digit.
            string _val =
                    (SerialState.s_Te_Service_t.service_start_year).ToString("00") + "-" +
                    (SerialState.s_Te_Service_t.service_start_month).ToString("00") + "-" +
                    (SerialState.s_Te_Service_t.service_start_day).ToString("00") + " " +
                    (SerialState.s_Te_Service_t.service_start_hour).ToString("00") + ":" +
                    (SerialState.s_Te_Service_t.service_start_minute).ToString("00");
            return _val;
        }
        #endregion
    }
}
