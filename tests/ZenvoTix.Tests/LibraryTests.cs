/*
 * Exercises three shared library pieces without a device: the user-info file round trip, the frame
 * CRC as the serial layer lays frames out, and the master-code lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using FenvoniaCommon;
using FenvoniaCommon.FileHelpers;
using Xunit;

namespace ZenvoTix.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void UserInfoFile_SavedUserLoadsAgain()
        {
            // s_path is static, so pointing it at a temp file keeps the test off the real user
            // file; the path stays changed for the rest of the run.
            UserInfoFile.s_path = Path.GetTempFileName();
            var users = new Dictionary<string, C_USER_INFO> { { "operator1", new C_USER_INFO { _PW = "pw 42" } } };
            Assert.True(UserInfoFile.F_SaveUserInfoFile(users));
            Dictionary<string, C_USER_INFO> loaded = UserInfoFile.F_LoadUserInfoFile();
            Assert.Single(loaded);
            // The space inside the password must survive the save and load.
            Assert.Equal("pw 42", loaded["operator1"]._PW);
            File.Delete(UserInfoFile.s_path);
        }

        [Fact]
        public void Crc16_FrameAsSerialManagerBuildsIt_PassesAndCorruptedFails()
        {
            Assert.Equal(0x4B37u, _DEF_CRC.CRC16(Encoding.ASCII.GetBytes("123456789"), 9));
            byte[] payload = { 0x01 };
            // Frame layout: start byte, command 0x40, payload length, payload, then two CRC bytes;
            // with one payload byte that is six bytes.
            byte[] frame = new byte[5 + payload.Length];
            payload.CopyTo(frame, 3);
            frame[0] = (byte)E_HS.COMMAND_START;
            frame[1] = 0x40;
            frame[2] = (byte)payload.Length;
            // The CRC covers header and payload, length + 3 = 4 bytes here, and is stored high
            // byte first.
            uint crc = _DEF_CRC.CRC16(frame, frame[2] + 3);
            frame[3 + payload.Length] = (byte)(crc >> 8);
            frame[4 + payload.Length] = (byte)(crc & 0xFF);
            Assert.True(_DEF_CRC.CRC16_Check(frame, (byte)payload.Length));
            // Flipping one bit of the payload must make the check fail.
            frame[3] ^= 0x10;
            Assert.False(_DEF_CRC.CRC16_Check(frame, (byte)payload.Length));
        }

        [Fact]
        public void MasterCodeLists_RefuseEveryCode()
        {
            Assert.Empty(_DEF_VERSION.LIST_MASTER_CODE_REGISTER);
            Assert.Empty(_DEF_VERSION.LIST_MASTER_CODE_RESET);
            Assert.False(_DEF_VERSION.LIST_MASTER_CODE_REGISTER.Contains("0000"));
            Assert.False(_DEF_VERSION.LIST_MASTER_CODE_RESET.Contains(""));
        }
    }
}
