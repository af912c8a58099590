/*
 * Event-log filter popup: lists every event description as a checkbox, maps the checked
 * descriptions back to event codes and passes the code list to m_parent on OK. Cancel only hides
 * the popup.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FenvoniaCommon;

namespace ZenvoTix.Panels
{
    public partial class SubLog_FilterEvent : UserControl
    {
        /// <summary>
        /// Receives the filter result; when it is null, OK only hides the popup.
        /// </summary>
        internal MenuIcon16_EventLog m_parent;

        //Dictionary<string, string>                   Key          Value
        //                                             Description  Code
        private System.Collections.Generic.Dictionary<string, string> m_dicEventDiscriptToCode =
            new System.Collections.Generic.Dictionary<string, string>();

        public SubLog_FilterEvent()
        {
            InitializeComponent();

            UIChange();
        }

        private void UIChange()
        {
            F_ChangeLanguage_EvLog_Filter();

            // Both controls are set to white, then the all box is overridden to sky.
            ckListBox_Filter.ForeColor = ckBox_All.ForeColor = _DEF_COLOR.TEXT_WHITE;
            ckBox_All.ForeColor = _DEF_COLOR.TEXT_SKY;

            ckListBox_Filter.Font = _DEF_FONT.S12_GRIDVIEW_BODY;
            ckBox_All.Font = _DEF_FONT.S11_B_GRIDVIEW_HEAD;

            // The list is displayed sorted, so item order does not follow the dictionary order.
            ckListBox_Filter.Sorted = true;
        }

        internal void F_ChangeLanguage_EvLog_Filter()
        {
            btnDark_OK.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK));
            btnDark_Cancel.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));

            ckBox_All.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U050_SELECT_ALL);

            // Rebuilding the list here lets the descriptions follow a language change.
            ResetEventList();

        }

        /// <summary>
        /// Refills the list from the DIC_EVENT_CODE values and rebuilds the reverse map. When
        /// several codes share a description, their codes are joined with "/": codes "A1" and "B2"
        /// with the same text give "A1/B2".
        /// </summary>
        private void ResetEventList()
        {
            try
            {
                ckListBox_Filter.Items.Clear();
                m_dicEventDiscriptToCode.Clear();

                ckListBox_Filter.Items.AddRange(
                    System.Linq.Enumerable.ToArray(_DEF_LANG.DIC_EVENT_CODE.Values));

                foreach (var evtCodeItem in _DEF_LANG.DIC_EVENT_CODE)
                {
                    if (!m_dicEventDiscriptToCode.ContainsKey(evtCodeItem.Value))
                    {
                        m_dicEventDiscriptToCode.Add(evtCodeItem.Value, evtCodeItem.Key);
                    }
                    else
                    {
                        m_dicEventDiscriptToCode[evtCodeItem.Value] += "/" + evtCodeItem.Key;
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubLog_Filter/ResetEventList: " + ex.Message);
            }
        }

        private void M_btnDark_Cancel_MouseClick(object sender, MouseEventArgs e)
        {
            Visible = false;
        }

        private void Sub_EventFilter_Load(object sender, EventArgs e)
        {
            ckListBox_Filter.BackColor = BackColor;
        }

        /// <summary>
        /// Collects the codes of every checked description, splitting "/"-joined entries and
        /// skipping empty or repeated codes, so a checked entry mapped to "A1/B2" yields A1 and B2.
        /// isAll is true only when the all box is ticked and every item is checked.
        /// </summary>
        private void M_btnDark_OK_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_parent != null)
            {
                var codeList = new System.Collections.Generic.List<string>();

                var items = new string[ckListBox_Filter.CheckedItems.Count];
                ckListBox_Filter.CheckedItems.CopyTo(items, 0);

                string tmp = string.Empty;

                string[] descBuf = null;

                for (int i = 0; i < items.Length; i++)
                {
                    if (m_dicEventDiscriptToCode.ContainsKey(items[i]))
                    {
                        tmp = m_dicEventDiscriptToCode[items[i]];

                        if (tmp.Contains('/'))
                        {
                            descBuf = tmp.Split('/');

                            if (descBuf != null)
                            {
                                for (int j = 0; j < descBuf.Length; j++)
                                {
                                    if (descBuf[j] != string.Empty && (!codeList.Contains(descBuf[j])))
                                    {
                                        codeList.Add(descBuf[j]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!codeList.Contains(tmp))
                            {
                                codeList.Add(tmp);
                            }
                        }
                    }
                }

                bool isAll =
                    ckBox_All.Checked &&
                    items.Length == ckListBox_Filter.Items.Count;

                m_parent.F_FilterEvent(codeList, isAll);
            }

            Visible = false;
        }



        /// <summary>
        /// Checks or unchecks every item to match the all box.
        /// </summary>
        private void M_ckBox_All_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < ckListBox_Filter.Items.Count; i++)
            {
                ckListBox_Filter.SetItemChecked(i, ckBox_All.Checked);
            }
        }

        /// <summary>
        /// Setting true and then false ensures CheckedChanged runs and unchecks every item even
        /// when the box was already unchecked, because assigning the same value raises no event.
        /// </summary>
        internal void F_ClaerEventLogFilter()
        {
            ckBox_All.Checked = true;
            ckBox_All.Checked = false;
        }
    }
}
