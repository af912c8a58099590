/*
 * Decodes a device log dump that arrives one byte per call, always reading the byte at
 * SerialState.s_receive_tail of the given buffer, into tab-separated text for
 * MenuIcon16_EventLog.s_str_Save_Log, the open log file and the event grid. Each of the three
 * entry points handles one section: it first collects a 4-byte length, then consumes that many
 * payload bytes. The sections rebuild the calibration struct followed by EEPROM records, the
 * header struct, or fixed-size event records. Progress lives in static SerialState counters and
 * buffers, which F_ClearBuffer_SendReadLog zeroes before it sends CMD_LOG_READ for the next
 * section. The event section instead finishes by closing the file, showing a completion message
 * and re-enabling the read button.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZenvoTix.Panels;
using FenvoniaCommon;
using FenvoniaCommon.BaseForms;

namespace ZenvoTix
{
    /// <summary>
    /// Every member works on static fields, so all instances share one decoding state and read the
    /// same stream position.
    /// </summary>
    class C_EventLogDecoder
    {
        /// <summary>
        /// Byte image of the calibration struct. It is rebuilt from SerialState.s_Cal_Data_t for
        /// every byte, so the struct, not this array, accumulates the received data.
        /// </summary>
        internal static byte[] s_cal;
        /// <summary>
        /// Byte image of the current EEPROM record, rebuilt from SerialState.s_Eeprom_data_t for
        /// each byte in the same way as s_cal.
        /// </summary>
        internal static byte[] s_eprom;
        /// <summary>
        /// Byte image of the log header, rebuilt from SerialState.s_Te_Log_Header_Read_t for each
        /// header byte.
        /// </summary>
        internal static byte[] s_header;
        /// <summary>
        /// Write position inside the current EEPROM record. It keeps its value across calls and
        /// sections and is reset only when a record completes, not by F_ClearBuffer_SendReadLog.
        /// </summary>
        internal static byte s_eprom_cnt;
        /// <summary>
        /// Scratch for the boxed struct returned by F_ByteToStructure. On a null result the stored
        /// struct is left unchanged, so that byte has no effect.
        /// </summary>
        private static object _resultStruct;
        /// <summary>
        /// Separators for the text log: _SPACE_TAB ends a column, _SPACE_COLON_TAB_SPACE follows a
        /// record counter, and _SLASH and _COLON build dates and times.
        /// </summary>
        private const string _SPACE_TAB = " \t";
        private const string _SPACE_COLON_TAB_SPACE = " :\t ";
        private const string _SLASH = "/";
        private const string _COLON = ":";

        internal C_EventLogDecoder() { }

        /// <summary>
        /// Consumes one byte of the section requested with selector 1. Payload positions below the
        /// calibration struct size fill that struct. Later bytes fill EEPROM records back to back,
        /// and a text row is written as each record completes.
        /// </summary>
        internal void F_HS_Log(byte[] _bufReceive)
        {
            // The first four bytes of the section carry the payload length. They are stored
            // without being decoded.
            if (SerialState.s_Rx_Size_Cnt < 4)
            {
                SerialState.s_length_buff[SerialState.s_Rx_Size_Cnt++] = _bufReceive[SerialState.s_receive_tail];
                if (SerialState.s_Rx_Size_Cnt == 4)
                {
                    // BitConverter uses the machine's byte order. On a little-endian PC the bytes
                    // 0x10 0x00 0x00 0x00 give a length of 16.
                    SerialState.s_Rx_length_size = BitConverter.ToUInt32(SerialState.s_length_buff, 0);
                    // The length is unsigned, so this only catches zero. An empty section
                    // immediately requests the next one with selector 1.
                    if (SerialState.s_Rx_length_size <= 0)
                    {
                        F_ClearBuffer_SendReadLog(1);
                        return;
                    }
                    // Counting starts from the first payload byte, so a length of N means N bytes
                    // after the prefix.
                    SerialState.s_Log_Write_Packet_Cnt = 0;
                }
            }
            else
            {
                // For example, with a 20-byte calibration struct, payload positions 0 to 19 land
                // here and position 20 onward goes to the EEPROM branch.
                if (SerialState.s_Log_Write_Packet_Cnt <= (Marshal.SizeOf(SerialState.s_Cal_Data_t) - 1))
                {
                    // Round trip of struct to bytes, patch one byte, then bytes to struct. Earlier
                    // bytes survive because they are already in s_Cal_Data_t.
                    s_cal = SerialState.F_StructureToByte(SerialState.s_Cal_Data_t);
                    s_cal[SerialState.s_Log_Write_Packet_Cnt] = _bufReceive[SerialState.s_receive_tail];
                    _resultStruct = SerialState.F_ByteToStructure(s_cal, 0, typeof(CAL_DATA_T), s_cal.Length);
                    if (_resultStruct != null)
                    {
                        SerialState.s_Cal_Data_t = (CAL_DATA_T)_resultStruct;
                    }
                }
                else
                {
                    // EEPROM bytes are indexed by s_eprom_cnt, not by the packet counter, so each
                    // record restarts at offset 0.
                    s_eprom = SerialState.F_StructureToByte(SerialState.s_Eeprom_data_t);
                    s_eprom[s_eprom_cnt++] = _bufReceive[SerialState.s_receive_tail];

                    _resultStruct = SerialState.F_ByteToStructure(s_eprom, 0, typeof(EEPROM_DATA_T), s_eprom.Length);
                    if (_resultStruct != null)
                    {
                        SerialState.s_Eeprom_data_t = (EEPROM_DATA_T)_resultStruct;
                    }
                }

                // Reached once per section, right after the last calibration byte. It writes the
                // calibration heading and values, then the column headings for the EEPROM rows
                // that follow.
                if (SerialState.s_Log_Write_Packet_Cnt == (Marshal.SizeOf(SerialState.s_Cal_Data_t) - 1))
                {
                    MenuIcon16_EventLog.s_str_Save_Log += "80T_A \t90T_A \tpcb_temper \ttfc \tPeak \tTime_90T \tTime_80T \tMargin" + Environment.NewLine;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.low_80T_A + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.low_90T_A + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.pcb_temper + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.tfc + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.Peak + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.Time_90T + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.Time_80T + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Cal_Data_t.Margin_Center + Environment.NewLine + Environment.NewLine;
                    MenuIcon16_EventLog.s_str_Save_Log += "cnt \tpcb \ttfc \tbtime \tbavg \toff1 \toff2 \tA90t \tD90t \tp \t80t \tA \tF \tD" + Environment.NewLine;
                }

                // A full record has arrived. Resetting the position first makes the next byte
                // start a new record. For example, with a 30-byte record, the row is written on
                // its 30th byte.
                if (s_eprom_cnt >= Marshal.SizeOf(SerialState.s_Eeprom_data_t))
                {
                    s_eprom_cnt = 0;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.test_Cnt + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.Temper_Natural + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.Temper_Fuel_Cell + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.blow_time + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.blow_avg + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.off1 + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.off2 + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.A_90T + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.Density_90T + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.peak + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.Time80T + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.A_80T + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.before_ad6 + _SPACE_TAB;
                    MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Eeprom_data_t.Density_80T + Environment.NewLine;
                }

                // Incremented after the byte is handled, so the check below compares the number of
                // payload bytes consumed against the length. With a length of 40, the section ends
                // on the 40th payload byte.
                ++SerialState.s_Log_Write_Packet_Cnt;
                if (SerialState.s_Log_Write_Packet_Cnt >= SerialState.s_Rx_length_size)
                {
                    F_ClearBuffer_SendReadLog(1);
                }
            }
        }

        /// <summary>
        /// Resets the shared receive counters and buffers so the next byte is treated as the first
        /// byte of a new 4-byte length prefix, then requests a section with the given selector.
        /// Setting s_Log_Write_f is what lets F_Event_Decoder show its completion message once.
        /// </summary>
        private void F_ClearBuffer_SendReadLog(byte _data_Sel)
        {
            try
            {
                SerialState.s_Log_Write_f = true; //읽기 중
                SerialState.s_Rx_length_size = 0;
                SerialState.s_Rx_Size_Cnt = 0;
                SerialState.s_Rx_Decode_Cnt = 0;
                SerialState.s_Log_Write_Packet_Cnt = 0;
                // A fresh request struct, so Data_Sel is the only field set away from its default.
                SerialState.s_Te_Log_Read_t = new LOG_READ_T();

                // Zeroes the partial event record and the length bytes so no stale bytes from the
                // previous section remain.
                Array.Clear(SerialState.s_Rx_Decode_buff, 0, SerialState.s_Rx_Decode_buff.Length);
                Array.Clear(SerialState.s_length_buff, 0, SerialState.s_length_buff.Length);

                //로그 정보 보낸 후 초기화 및 수신 대기
                SerialState.s_Te_Log_Read_t.Data_Sel = _data_Sel;
                // If serialization yields null, no request is sent.
                byte[] logReadByteData = SerialState.F_StructureToByte(SerialState.s_Te_Log_Read_t);
                if (logReadByteData != null)
                {
                    //CMD_LOG_READ 0x44 (68)
                    PanelConnect.s_serialManager.F_SendPacket((byte)ENUM_TEST_PRO_CMD.CMD_LOG_READ, (byte)logReadByteData.Length, logReadByteData);
                }
            }
            catch (Exception err) { FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("EventLogDecoder/F_ClearBuffer_SendReadLog: " + err.Message); }
        }

        /// <summary>
        /// Consumes one byte of the section requested with selector 2. The bytes fill the log
        /// header struct, and when the length is reached the serial numbers, service date and
        /// service period are written to the log.
        /// </summary>
        internal void F_Header_Decoder(byte[] _bufReceive)
        {
            try
            {
                if (SerialState.s_Rx_Size_Cnt < 4)
                {
                    SerialState.s_length_buff[SerialState.s_Rx_Size_Cnt++] = _bufReceive[SerialState.s_receive_tail];
                    if (SerialState.s_Rx_Size_Cnt == 4)
                    {
                        SerialState.s_Rx_length_size = BitConverter.ToUInt32(SerialState.s_length_buff, 0);
                        if (SerialState.s_Rx_length_size <= 0)
                        {
                            F_ClearBuffer_SendReadLog(2);
                            return;
                        }
                        SerialState.s_Log_Write_Packet_Cnt = 0;
                    }
                }
                else
                {
                    // Counted before storing, so the check below already includes this byte.
                    // s_Rx_Decode_Cnt, zeroed by F_ClearBuffer_SendReadLog, serves as the write
                    // index into the header image.
                    ++SerialState.s_Log_Write_Packet_Cnt;
                    s_header = SerialState.F_StructureToByte(SerialState.s_Te_Log_Header_Read_t);
                    s_header[SerialState.s_Rx_Decode_Cnt++] = _bufReceive[SerialState.s_receive_tail];

                    _resultStruct = SerialState.F_ByteToStructure(s_header, 0, typeof(LOG_HEADER_T), s_header.Length);
                    if (_resultStruct != null)
                    {
                        SerialState.s_Te_Log_Header_Read_t = (LOG_HEADER_T)_resultStruct;
                    }

                    // Runs once, when the last header byte arrives. Date and time fields are
                    // printed as plain numbers without zero padding, so month 3 appears as "3".
                    if (SerialState.s_Log_Write_Packet_Cnt >= SerialState.s_Rx_length_size)
                    {
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine + "HANDSET S/N : ";
                        // The whole ID array is decoded, so unused bytes show up as characters
                        // (zero bytes become NUL characters).
                        MenuIcon16_EventLog.s_str_Save_Log += Encoding.ASCII.GetString(SerialState.s_Te_Log_Header_Read_t.HandSet_ID);
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine + "CONTROLBOX S/N : ";
                        MenuIcon16_EventLog.s_str_Save_Log += Encoding.ASCII.GetString(SerialState.s_Te_Log_Header_Read_t.Control_ID);
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine;
                        MenuIcon16_EventLog.s_str_Save_Log += "Service Date : " + SerialState.s_Te_Log_Header_Read_t.Ser_Time.year + _SLASH + SerialState.s_Te_Log_Header_Read_t.Ser_Time.month + _SLASH + SerialState.s_Te_Log_Header_Read_t.Ser_Time.day + " "
                                                           + SerialState.s_Te_Log_Header_Read_t.Ser_Time.hour + _COLON + SerialState.s_Te_Log_Header_Read_t.Ser_Time.min + Environment.NewLine;
                        MenuIcon16_EventLog.s_str_Save_Log += "Service Period : " + SerialState.s_Te_Log_Header_Read_t.Ser_Period + Environment.NewLine + Environment.NewLine;

                        // The header section is done, so the next section is requested with
                        // selector 2.
                        F_ClearBuffer_SendReadLog(2);
                    }
                }
            }
            catch (Exception err) { FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("EventLogDecoder/F_Header_Decoder: " + err.Message); }
        }

        /// <summary>
        /// Consumes one byte of the event section. Bytes fill s_Rx_Decode_buff until it holds one
        /// fixed-size record, which F_Event_Part1 then turns into a text line and a grid row. When
        /// the payload length is reached, the whole read is finished.
        /// </summary>
        internal void F_Event_Decoder(byte[] _bufReceive)
        {
            try
            {
                // This also counts the four prefix bytes. The counter is zeroed on the fourth
                // byte, so from then on it counts payload bytes only.
                ++SerialState.s_Log_Write_Packet_Cnt; //디코딩 수신 개수
                if (SerialState.s_Rx_Size_Cnt < 4)
                {
                    SerialState.s_length_buff[SerialState.s_Rx_Size_Cnt++] = _bufReceive[SerialState.s_receive_tail];
                    if (SerialState.s_Rx_Size_Cnt == 4)
                    {
                        SerialState.s_Rx_length_size = BitConverter.ToUInt32(SerialState.s_length_buff, 0);
                        if (SerialState.s_Rx_length_size <= 0)
                        {
                            // A zero-length event section (no events) ends the read without the
                            // completion dialog; the file is closed and the buttons come back.
                            SerialState.s_Log_Write_f = false;
                            SerialState.s_log_file?.Close();
                            SerialState.s_log_file = null;
                            MenuIcon16_EventLog.s_self.F_EnableReadLogButton(true);
                            return;
                        }
                        SerialState.s_Log_Write_Packet_Cnt = 0;
                    }
                    // Prefix bytes never enter the record buffer.
                    return;
                }
                // The record size is the buffer length. No separator is read between records.
                SerialState.s_Rx_Decode_buff[SerialState.s_Rx_Decode_Cnt++] = _bufReceive[SerialState.s_receive_tail];
                if (SerialState.s_Rx_Decode_Cnt >= SerialState.s_Rx_Decode_buff.Length)
                {
                    // F_Event_Part1 resets s_Rx_Decode_Cnt, so the next byte starts a new record.
                    F_Event_Part1();
                }
                
                // s_Log_Write_f was set by F_ClearBuffer_SendReadLog and is cleared here, so the
                // completion message appears only once even if more bytes follow.
                if (SerialState.s_Log_Write_f && SerialState.s_Log_Write_Packet_Cnt >= SerialState.s_Rx_length_size)
                {
                    SerialState.s_Log_Write_f = false;

                    if (SerialState.s_log_file != null)
                    {
                        SerialState.s_log_file.Close();
                        SerialState.s_log_file = null;
                    }
                    // ShowDialog is modal and blocks this call until the user closes the message.
                    BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U510_LOG_READ_COMPLETE));
                    form.ShowDialog();
                    MenuIcon16_EventLog.s_self.F_EnableReadLogButton(true);
                }
            }
            catch (Exception err) { FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("EventLogDecoder/F_Event_Decoder: " + err.Message); }
        }
        /// <summary>
        /// Decodes one complete record. Bytes 0 to 4 hold the two-digit year, month, day, hour and
        /// minute, and byte 5 holds the seconds when LOG_SEC_USE is set. The last three bytes hold
        /// the event id, data1 and data2. With GPS_DATA_SAVE set, a 10-byte position block sits
        /// directly before those three bytes.
        /// </summary>
        private void F_Event_Part1()
        {
            byte event_id1 = 0;
            byte data1 = 0;
            byte data2 = 0;
            byte s_sec = 0;
            UInt16 temp;
            String str = String.Empty;
            byte lat_data = 0;
            byte lon_data = 0;
            float lat = 0f;
            float lon = 0f;
            byte[] gpsFloat = new byte[4];

            try
            {
                // Reset before any early return, so a skipped or broken record still starts the
                // next one cleanly.
                SerialState.s_Rx_Decode_Cnt = 0;
                // A 0xFF in year, month or day skips the record entirely. Nothing is written and
                // the record counter does not advance.
                if (SerialState.s_Rx_Decode_buff[0] == 0xff || SerialState.s_Rx_Decode_buff[1] == 0xff || SerialState.s_Rx_Decode_buff[2] == 0xff)
                {
                    return;
                }

                // Post-increment, so the numbering continues across records and sections and is
                // never reset here.
                MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Sweden_Log_cnt++ + _SPACE_COLON_TAB_SPACE;
                // Each field is padded to two digits. For example, the bytes 24 3 7 9 5 give
                // "24/03/07 \t09:05".
                MenuIcon16_EventLog.s_str_Save_Log += SerialState.s_Rx_Decode_buff[0].ToString("00") + _SLASH +      //yy
                                                      SerialState.s_Rx_Decode_buff[1].ToString("00") + _SLASH +      //mm
                                                      SerialState.s_Rx_Decode_buff[2].ToString("00") + _SPACE_TAB + //dd
                                                      SerialState.s_Rx_Decode_buff[3].ToString("00") +  _COLON +    //hour
                                                      SerialState.s_Rx_Decode_buff[4].ToString("00"); //min

                // When this flag is off, s_sec stays 0, so the timestamp has zero seconds.
                if (_DEF_VERSION.LOG_SEC_USE)
                {
                    s_sec = SerialState.s_Rx_Decode_buff[5];
                    MenuIcon16_EventLog.s_str_Save_Log += _COLON + SerialState.s_Rx_Decode_buff[5].ToString("00");
                }

                DateTime time;
                try 
                {
                    // The year byte is offset by 2000, so 24 becomes 2024. Impossible values such
                    // as month 0 or April 31 throw, which leads into the catch block.
                    time = new DateTime(SerialState.s_Rx_Decode_buff[0] + 2000, SerialState.s_Rx_Decode_buff[1], SerialState.s_Rx_Decode_buff[2], SerialState.s_Rx_Decode_buff[3], SerialState.s_Rx_Decode_buff[4], s_sec);
                } 
                catch 
                {
                    // The error row uses DateTime.MinValue and event id 0, because the event byte
                    // has not been read yet.
                    MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB+ _DEF_LANG.L_DATE_VALUE_ERROR + Environment.NewLine;
                    MenuIcon16_EventLog.s_self.F_Add_EventRow(DateTime.MinValue, event_id1, _DEF_LANG.L_DATE_VALUE_ERROR, lat, lon, null);

                    if (SerialState.s_log_file != null)
                    {
                        SerialState.s_log_file.Write(MenuIcon16_EventLog.s_str_Save_Log);
                    }

                    // Scans for the first offset whose three bytes look like a date (year ≤ 30,
                    // month ≤ 12, day ≤ 31). For example, buffer 69 24 3 10 fails at offset 0 and
                    // matches at offset 1, so one byte is skipped. The bound of Length - 2 keeps i
                    // + 2 inside the buffer.
                    for (int i = 0; i < SerialState.s_Rx_Decode_buff.Length - 2; i++)
                    {
                        if (SerialState.s_Rx_Decode_buff[i] <= 30 && SerialState.s_Rx_Decode_buff[i + 1] <= 12 && SerialState.s_Rx_Decode_buff[i + 2] <= 31)
                        {
                            break;
                        }
                        // For each non-matching offset, the receive tail moves forward one byte
                        // and the pending-packet count drops by one.
                        SerialState.s_packet_cnt--;
                        SerialState.s_receive_tail++;
                    }
                    // Cleared so the error text is not written to the file a second time.
                    MenuIcon16_EventLog.s_str_Save_Log = string.Empty;
                    return;
                }

                // The three trailing bytes are always the event id and its two data bytes,
                // whatever the record length.
                int data_pos = SerialState.s_Rx_Decode_buff.Length - 3; //data1, data2
                event_id1 = SerialState.s_Rx_Decode_buff[data_pos++];
                data1 = SerialState.s_Rx_Decode_buff[data_pos++];
                data2 = SerialState.s_Rx_Decode_buff[data_pos];

                if (_DEF_VERSION.GPS_DATA_SAVE)
                {
                    // The block runs from Length - 13: the latitude letter, the longitude letter,
                    // a 4-byte latitude float and a 4-byte longitude float, ending just before the
                    // event id. If the buffer is shorter than 13 bytes, lat and lon stay 0 and
                    // both letters are NUL.
                    int gps_pos = SerialState.s_Rx_Decode_buff.Length - 13;
                    if (gps_pos >= 0)
                    {
                        lat_data = SerialState.s_Rx_Decode_buff[gps_pos++];
                        lon_data = SerialState.s_Rx_Decode_buff[gps_pos++];
                        for (int i = 0; i < gpsFloat.Length; i++)
                        {
                            gpsFloat[i] = SerialState.s_Rx_Decode_buff[gps_pos++];
                        }
                        // BitConverter.ToSingle reads the four bytes in the machine's byte order.
                        lat = BitConverter.ToSingle(gpsFloat, 0);
                        for (int i = 0; i < gpsFloat.Length; i++)
                        {
                            gpsFloat[i] = SerialState.s_Rx_Decode_buff[gps_pos++];
                        }
                        lon = BitConverter.ToSingle(gpsFloat, 0);
                    }
                    // This is appended whenever the flag is set, even if the block was not read.
                    MenuIcon16_EventLog.s_str_Save_Log += " / " + Convert.ToChar(lat_data) + ":" + lat + " " + Convert.ToChar(lon_data) + ":" + lon + " ";
                }

                // Each case sets str as the grid text and appends its own text to the save log.
                // Every case ends the log line with a newline, either directly or through
                // F_AddLog_TestResult.
                switch (event_id1)
                {
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_NORMAL:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_BLOW_INTERRUPT:
                    case (byte)EVENT_ID1_ENUM.EVENT_FENVONIA_TEST_NORMAL:
                    case (byte)EVENT_ID1_ENUM.EVENT_FENVONIA_TEST_WARMING_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_FENVONIA_TEST_BLOW_INTERRUPT:
                    case (byte)EVENT_ID1_ENUM.EVENT_FENVONIA_TEST_TIMEOUT:
                    {
                        // The event name goes into the log here, and F_AddLog_TestResult appends
                        // the measured value and the newline.
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + _DEF_LANG.GET_EVENT_TEXT(event_id1) + _SPACE_TAB;
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1) + " ";
                        str += F_AddLog_TestResult(data1, data2, false);
                        break;
                    }
                    case (byte)EVENT_ID1_ENUM.EVENT_SET_OPTION_SAVE_OK:
                    case (byte)EVENT_ID1_ENUM.EVENT_SET_OPTION_SAVE_FAIL:
                    case (byte)EVENT_ID1_ENUM.EVENT_SET_INTERFACE:
                    case (byte)EVENT_ID1_ENUM.EVENT_SET_TEST_UNIT:
                    {
                        // data1 selects the variant text for the event.
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1, data1);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + Environment.NewLine;
                        break;
                    }
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_INIT_10S:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_START_POLL:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_START_POLL_P:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_START_POLL_X:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_WARM:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_MORE_PURGE:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_START:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_BLOW_START:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_BLOW_END:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_MEDIUM_BLOW:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_END:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_CLEAR_BACK_START:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_CLEAR_BACK_STABLE:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_FINISH:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_FINISH_POLL:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_FINISH_POLL_P:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_FINISH_POLL_X:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_FINISH_BREATH:
                    case (byte)EVENT_ID1_ENUM.EVENT_TEST_PURGE_FINISH:
                    case (byte)EVENT_ID1_ENUM.EVENT_WRONG_BLOW:
                    case (byte)EVENT_ID1_ENUM.EVENT_BLOW_SUCCESS:
                    case (byte)EVENT_ID1_ENUM.EVENT_SERVICE_LIMIT_TIME:
                    case (byte)EVENT_ID1_ENUM.EVENT_BREATH_SENSING_ON:
                    case (byte)EVENT_ID1_ENUM.EVENT_BREATH_SENSING_OFF:
                    case (byte)EVENT_ID1_ENUM.EVENT_SERVICE_MODE_IN_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_SU_MODE_IN_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_SU_MODE_OPERATE_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_SU_MODE_TEST_ON_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_HEMS_ENABLE_TEST_NORMAL:
                    case (byte)EVENT_ID1_ENUM.EVENT_HEMS_ENABLE_TEST_INTERRUPT:
                    case (byte)EVENT_ID1_ENUM.EVENT_HEMS_SU_MODE_IN_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_HEMS_SU_ON_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_HEMS_SU_TEST_TIMEOUT:
                    case (byte)EVENT_ID1_ENUM.EVENT_ENGINE_ON:
                    case (byte)EVENT_ID1_ENUM.EVENT_IDLE:
                    case (byte)EVENT_ID1_ENUM.EVENT_LIVE_PB_SHUTDOWN:
                    case (byte)EVENT_ID1_ENUM.EVENT_LIVE_PB_RESET:
                    case (byte)EVENT_ID1_ENUM.EVENT_START_FUEL_CELL:
                    case (byte)EVENT_ID1_ENUM.EVENT_SEND_TEST_DATA:
                    {
                        // These events carry no data, so only their text is shown.
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + Environment.NewLine;
                        break;
                    }
                    case (byte)EVENT_ID1_ENUM.EVENT_ENGINE_ON_NO_MOVE:
                    {
                        // With the flag off, the log gets an empty line and the grid row gets
                        // empty text.
                        if (_DEF_VERSION.LOG_EVENT_USE_ENGINEON_NO_MOVE)
                        {
                            str = _DEF_LANG.GET_EVENT_TEXT(event_id1);
                            MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + Environment.NewLine;
                        }
                        else
                        {
                            MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine;
                        }
                        break;
                    }
                    case (byte)EVENT_ID1_ENUM.EVENT_SENSOR_ERROR:
                    {
                        // data1 is shown as a raw error number.
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1) + " Err " + data1;
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + _DEF_LANG.GET_EVENT_TEXT(event_id1) + _SPACE_TAB;
                        MenuIcon16_EventLog.s_str_Save_Log += "Err " + data1 + Environment.NewLine;
                        break;
                    }
                    case (byte)EVENT_ID1_ENUM.EVENT_HS_TEMP_ERR_DETECT:
                    {
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + _SPACE_TAB;
                        if (_DEF_VERSION.LOG_DATA_USE_HS_TEMP_ERR)
                        {
                            // Sign and magnitude form: bit 7 is the sign and bits 0 to 6 are the
                            // degrees. 0x85 shows as -5 ℃ and 0x05 as 5 ℃.
                            temp = (UInt16)(data2 & 0x7F);
                            if ((data2 & 0x80) != 0)
                            {
                                str += " -" + temp + " ℃";
                                MenuIcon16_EventLog.s_str_Save_Log += "-" + temp + " ℃";
                            }
                            else
                            {
                                str += " " + temp + " ℃";
                                MenuIcon16_EventLog.s_str_Save_Log += temp + " ℃";
                            }
                        }
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine;
                        break;
                    }
                    case (byte)EVENT_ID1_ENUM.EVENT_HS_ENVIRO_ERR_DETECT:
                    {
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + _SPACE_TAB;
                        // A big-endian 16-bit value in tenths of a degree, divided as integers.
                        // Bytes 0x01 0x2C give 300, which shows as 30 ℃, and any fraction is
                        // dropped.
                        temp = (UInt16)(data1 * 256 + data2);
                        temp = (UInt16)(temp / 10);
                        str += " " + temp + " ℃";
                        MenuIcon16_EventLog.s_str_Save_Log += temp + " ℃" + Environment.NewLine;
                        break;
                    }

                    case (byte)EVENT_ID1_ENUM.EVENT_FUEL_CELL_CONNECT:
                    {
                        // data1 = 3 maps to CON_START, 1 to CON_OK, and any other value to
                        // CON_ERROR.
                        byte data1_val = (data1 == 3) ? ((byte)FUEL_CELL_RESULT_ENUM.STATUS_FUEL_CELL_CON_START) :
                                 (data1 == 1) ? ((byte)FUEL_CELL_RESULT_ENUM.STATUS_FUEL_CELL_CON_OK) :
                                 ((byte)FUEL_CELL_RESULT_ENUM.STATUS_FUEL_CELL_CON_ERROR);
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1, data1_val);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + Environment.NewLine;
                        break;
                    }

                    case (byte)EVENT_ID1_ENUM.EVENT_BATT_CONNECT:
                    {
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str;
                        if (_DEF_VERSION.LOG_DATA_USE_BATT_CONNECT)
                        {
                            // data1 is shown as a number of seconds.
                            str += " " + data1 + " sec";
                            MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + data1 + " sec";
                        }
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine;
                        break;
                    }

                    case (byte)EVENT_ID1_ENUM.EVENT_BATT_LOW:
                    {
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str;
                        if (_DEF_VERSION.LOG_DATA_USE_BATT_LOW)
                        {
                            str += " " + data1;
                            MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + data1;
                        }
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine;
                        break;
                    }

                    case (byte)EVENT_ID1_ENUM.EVENT_HS_ERROR_IO:
                    {
                        str = _DEF_LANG.GET_EVENT_TEXT(event_id1);
                        MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + _SPACE_TAB;
                        // Only one error bit is reported, chosen in the order SOL, TEMPER, HEATER,
                        // PRESSURE, DATE.
                        CMD_ERR_D0_ENUM cmd_d0_result = CMD_ERR_D0_ENUM.CMD_ERROR_NONE;
                        if ((data1 & (byte)CMD_ERR_D0_ENUM.CMD_ERROR_SOL) != 0)
                        {
                            cmd_d0_result = CMD_ERR_D0_ENUM.CMD_ERROR_SOL;
                        }
                        else if (_DEF_VERSION.LOG_DATA_USE_HS_ERR_1_TEMPER)
                        {
                            if ((data1 & (byte)CMD_ERR_D0_ENUM.CMD_ERROR_TEMPER) != 0)
                            {
                                cmd_d0_result = CMD_ERR_D0_ENUM.CMD_ERROR_TEMPER;
                            }
                        }
                        else if ((data1 & (byte)CMD_ERR_D0_ENUM.CMD_ERROR_HEATER) != 0)
                        {
                            cmd_d0_result = CMD_ERR_D0_ENUM.CMD_ERROR_HEATER;
                        }
                        else if (_DEF_VERSION.LOG_DATA_USE_HS_ERR_1_PRESSURE)
                        {
                            if ((data1 & (byte)CMD_ERR_D0_ENUM.CMD_ERROR_PRESSURE) != 0)
                            {
                                cmd_d0_result = CMD_ERR_D0_ENUM.CMD_ERROR_PRESSURE;
                            }
                        }
                        else if ((data1 & (byte)CMD_ERR_D0_ENUM.CMD_ERROR_DATE) != 0)
                        {
                            cmd_d0_result = CMD_ERR_D0_ENUM.CMD_ERROR_DATE;
                        }
                        if (cmd_d0_result != CMD_ERR_D0_ENUM.CMD_ERROR_NONE)
                        {
                            // The enum name has "CMD_" removed and its underscores replaced by
                            // spaces, so CMD_ERROR_HEATER becomes "ERROR HEATER".
                            str += " " + (cmd_d0_result.ToString()).Replace("CMD_", "").Replace('_', ' ');
                            MenuIcon16_EventLog.s_str_Save_Log += (cmd_d0_result.ToString()).Replace("CMD_", "").Replace('_', ' ');
                        }
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine;
                        break;
                    }

                    case (byte)EVENT_ID1_ENUM.EVENT_SELF_TEST_GOOD:
                    {
                        // Big-endian raw reading, accepted from 450 to 550 inclusive. For example,
                        // bytes 0x01 0xF4 give 500, which is inside the range.
                        temp = (UInt16)(data1 * 256 + data2);
                        if (temp >= 450 && temp <= 550)
                        {
                            str = _DEF_LANG.GET_EVENT_TEXT(event_id1) + " ";
                            MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str;
                            str += F_AddLog_TestResult(data1, data2, true);
                        }
                        else
                        {
                            // Outside the range, the calibration-failure text is shown without the
                            // measured value.
                            str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_V010_CAL_FAIL);
                            MenuIcon16_EventLog.s_str_Save_Log += _SPACE_TAB + str + Environment.NewLine;
                        }

                        break;
                    }
                    default:
                    {
                        // Unknown ids produce an empty log line and an empty grid text, but still
                        // get a row.
                        MenuIcon16_EventLog.s_str_Save_Log += Environment.NewLine;
                        break;
                    }
                }

                
                // Every record that reaches this point adds exactly one grid row, using the parsed
                // time and any GPS values.
                MenuIcon16_EventLog.s_self.F_Add_EventRow(time, event_id1, str, lat, lon, null);

                // The accumulated line is written only when a log file is open. It is cleared in
                // either case.
                if (SerialState.s_log_file != null)
                {
                    SerialState.s_log_file.Write(MenuIcon16_EventLog.s_str_Save_Log);
                }
                //Log 상의 줄바꿈 방지
                MenuIcon16_EventLog.s_str_Save_Log = string.Empty;
            }
            catch (Exception err) { FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("EventLogDecoder/F_Event_Part1: " + err.Message); }
        }

        /// <summary>
        /// Converts the big-endian reading in data1 and data2 into the configured test unit. It
        /// appends the value, and when bAddExpectedValue is set also the fixed expected value, to
        /// the save log, ending the line. It returns the text for the grid row.
        /// </summary>
        private String F_AddLog_TestResult(byte data1, byte data2, bool bAddExpectedValue)
        {
            // For example, data1 = 0 and data2 = 215 give 215.
            UInt16 temp = (UInt16)(data1 * 256 + data2);
            float temp1 = 0;
            String return_val = String.Empty;

            String expected_str = "";
            String expected_unit_str = "";
            String detected_str = "";

            if (SerialState.s_Te_Option_t.test_unit == (byte)TEST_UNIT_ENUM.MG_L)
            {
                // Integer division happens before the float step, so remainders are lost. 215 / 20
                // = 10, times 10 is 100, divided by 1000 gives 0.10.
                temp1 = temp / 20 * 10 / 1000f; //210/20*10/1000 = 0.1
                expected_str = "0.25";
                detected_str = temp1.ToString("0.00");
                expected_unit_str = " mg/L";
            }
            else if (SerialState.s_Te_Option_t.test_unit == (byte)TEST_UNIT_ENUM.PROMIL)
            {
                // 215 / 10 = 21, times 10 is 210, divided by 1000 gives 0.21.
                temp1 = temp / 10 * 10 / 1000f; //210/10*10/1000 = 0.21
                expected_str = "0.5";
                detected_str = temp1.ToString("0.00");
                expected_unit_str = " Promille";
            }
            else if (SerialState.s_Te_Option_t.test_unit == (byte)TEST_UNIT_ENUM.MG_100_ML)
            {
                // 215 / 10 = 21, times 10 is 210, divided by 10 gives 21. It is shown as an
                // integer with no decimals.
                temp1 = temp / 10 * 10 / 10f; //210/10*10/10 = 21
                expected_str = "50";
                detected_str = ((UInt16)temp1).ToString();
                expected_unit_str = " mg/100mL";
            }
            else //Default %
            {
                // 215 / 10 = 21, times 10 is 210, divided by 10000 gives 0.021, shown with three
                // decimals.
                temp1 = temp / 10 * 10 / 10000f; //210/10*10/10000 = 0.021
                expected_str = "0.05";
                detected_str = temp1.ToString("0.000");
                expected_unit_str = " %BAC";
            }

            // The calibration form: "CAL OK / expected (Expected) / detected (Actual)", with the
            // unit after each value.
            if (bAddExpectedValue)
            {
                return_val = "CAL OK / ";
                MenuIcon16_EventLog.s_str_Save_Log += return_val + expected_str + expected_unit_str +
                "(" + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_V020_EXPECTED_VALUE) +
                ") / " + detected_str + expected_unit_str + "(" +
                _DEF_LANG.GET_TEXT(_DEF_LANG.ID_V030_ACTUAL_VALUE) + ")" + Environment.NewLine;
            }
            else
            {
                // The plain test form writes only the detected value and its unit.
                MenuIcon16_EventLog.s_str_Save_Log += detected_str + expected_unit_str + Environment.NewLine;
            }

            // The return is "CAL OK / " plus the value and unit when expected values are added, or
            // just the value and unit otherwise.
            return return_val + detected_str + expected_unit_str;
        }
    }
}
