/*
 * Holds the window-message numbers and parameter layouts used for device-change and copy-data
 * messages, and reads the string carried in a WM_COPYDATA message.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// ウインドウメッセージの共通処理
    /// </summary>
    static class common_WM
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int WM_COPYDATA = 0x004A;

        //WM_DEVICECHANGEのwParam
        public enum DBT
        {
            DBT_DEVICEARRIVAL = 0x8000,
            DBT_DEVICEREMOVECOMPLETE = 0x8004,
        }

        //WM_COPYDATAのlParam
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        //------------------------------------------------------------------------------
        //WM_COPYDATAで送られた文字列を取得する
        //------------------------------------------------------------------------------
        public static string ReceiveString(Message m)
        {
            // lParam points at the sender's COPYDATASTRUCT; PtrToStructure copies it into a
            // managed struct and marshals lpData as a null-terminated UTF-16 string, so cbData is
            // never consulted.
            COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
            return cds.lpData;
        }
    }
}
