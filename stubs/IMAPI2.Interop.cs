// IMAPI2.Interop（Windows の CD/DVD 書込み COM インターフェース）の代用品（スタンドイン）。
// common_drive.get_media_info が呼ぶメンバーだけを持つ。COM は使わず、レコーダーは常に 0 台と答えるため、
// get_media_info は COM 呼出しの前に false を返す。
using System;

namespace IMAPI2.Interop
{
    public enum IMAPI_MEDIA_PHYSICAL_TYPE
    {
        IMAPI_MEDIA_TYPE_UNKNOWN = 0,
        IMAPI_MEDIA_TYPE_CDROM = 1,
        IMAPI_MEDIA_TYPE_CDR = 2,
        IMAPI_MEDIA_TYPE_CDRW = 3,
        IMAPI_MEDIA_TYPE_DVDROM = 4,
        IMAPI_MEDIA_TYPE_DVDRAM = 5,
        IMAPI_MEDIA_TYPE_DVDPLUSR = 6,
        IMAPI_MEDIA_TYPE_DVDPLUSRW = 7,
        IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER = 8,
        IMAPI_MEDIA_TYPE_DVDDASHR = 9,
        IMAPI_MEDIA_TYPE_DVDDASHRW = 10,
        IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER = 11,
        IMAPI_MEDIA_TYPE_DISK = 12,
        IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER = 13,
        IMAPI_MEDIA_TYPE_HDDVDROM = 14,
        IMAPI_MEDIA_TYPE_HDDVDR = 15,
        IMAPI_MEDIA_TYPE_HDDVDRAM = 16,
        IMAPI_MEDIA_TYPE_BDROM = 17,
        IMAPI_MEDIA_TYPE_BDR = 18,
        IMAPI_MEDIA_TYPE_BDRE = 19,
    }

    public interface IDiscMaster2
    {
        int Count { get; }
        string this[int index] { get; }
    }

    public interface IDiscRecorder2
    {
        void InitializeDiscRecorder(string recorderUniqueId);
        string[] VolumePathNames { get; }
    }

    public interface IDiscFormat2Data
    {
        IDiscRecorder2 Recorder { set; }
        bool IsCurrentMediaSupported(IDiscRecorder2 recorder);
        IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType { get; }
        bool MediaHeuristicallyBlank { get; }
        bool MediaPhysicallyBlank { get; }
        object[] MultisessionInterfaces { get; }
    }

    public interface IFileSystemImage
    {
        void ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE value);
        int FreeMediaBlocks { get; }
        object[] MultisessionInterfaces { set; }
        object ImportFileSystem();
    }

    /// <summary>レコーダー一覧（代用品：常に 0 台）</summary>
    public class MsftDiscMaster2 : IDiscMaster2
    {
        public int Count { get { return 0; } }
        public string this[int index] { get { throw new ArgumentOutOfRangeException(nameof(index)); } }
    }

    public class MsftDiscRecorder2 : IDiscRecorder2
    {
        /// <summary>
        /// Throws for any ID, where IMAPI2 binds the recorder to the device with that unique ID.
        /// </summary>
        public void InitializeDiscRecorder(string recorderUniqueId) { throw new NotSupportedException(); }
        public string[] VolumePathNames { get { return new string[0]; } }
    }

    public class MsftDiscFormat2Data : IDiscFormat2Data
    {
        public IDiscRecorder2 Recorder { set { } }
        /// <summary>
        /// Always false, where IMAPI2 tells whether the recorder's current media can be written as
        /// data.
        /// </summary>
        public bool IsCurrentMediaSupported(IDiscRecorder2 recorder) { return false; }
        public IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType { get { throw new NotSupportedException(); } }
        public bool MediaHeuristicallyBlank { get { return false; } }
        public bool MediaPhysicallyBlank { get { return false; } }
        public object[] MultisessionInterfaces { get { return new object[0]; } }
    }

    public class MsftFileSystemImage : IFileSystemImage
    {
        /// <summary>
        /// Ignores the type, where IMAPI2 sets the image's defaults, such as its free block count,
        /// for it.
        /// </summary>
        public void ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE value) { }
        public int FreeMediaBlocks { get { return 0; } }
        public object[] MultisessionInterfaces { set { } }
        public object ImportFileSystem() { throw new NotSupportedException(); }
    }
}
