// DriveInfo 拡張メソッド（InMedia / IsTrayOpened / Eject / Load）と RemoveDriveTools（Windows の
// DeviceIoControl / SetupDi によるドライブ操作）の代用品（スタンドイン）。
// メディア有無は DriveInfo.IsReady で答え、トレイは常に閉、取り出し・トレイ操作は未対応、安全な取り外しは失敗を返す。
using System;
using System.IO;

namespace SelbeZa
{
    public static class DriveInfoExtensions
    {
        /// <summary>メディアの有無</summary>
        public static bool InMedia(this DriveInfo d)
        {
            return d.IsReady;
        }

        /// <summary>トレイが開いているか</summary>
        public static bool IsTrayOpened(this DriveInfo d)
        {
            return false;
        }

        /// <summary>メディア取り出し（トレイオープン）</summary>
        public static void Eject(this DriveInfo d)
        {
            throw new NotSupportedException("この環境ではメディアの取り出しに対応していません。");
        }

        /// <summary>トレイクローズ</summary>
        public static void Load(this DriveInfo d)
        {
            throw new NotSupportedException("この環境ではトレイクローズに対応していません。");
        }
    }

    public static class RemoveDriveTools
    {
        /// <summary>安全な取り外し（"X:" 形式）</summary>
        public static bool RemoveDrive(string driveCharWithColon)
        {
            return false;
        }
    }
}
