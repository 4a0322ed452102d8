namespace UI.Core.Helpers.Enums
{
    /// <summary>
    /// Identifiers of the binary ("advanced") protocol frames. The enum widths give the field widths on the wire
    /// (EnumExtensions.Value): protocol id 4 bytes, command and response ids 2 bytes.
    /// </summary>
    public static class AdvancedCommand
    {
        /// <summary>
        /// These values are wire numbers, so renaming a member is harmless but changing a value
        /// breaks the protocol.
        /// </summary>
        public enum ProtocolId : uint
        {
            FMBX = 0x464D4258
        }

        /// <summary>
        /// Gaps in the numbering are ids with no member here. A frame carrying one will not match
        /// any name.
        /// </summary>
        public enum CommandId : ushort
        {
            GetStatusData = 0x0001,
            ClearTotalSentSentRecvBytes = 0x0002,
            ClearTotalSentRecvRecvBytes = 0x0003,
            ClearTotalSentSmsCount = 0x0004,
            ClearTotalRecvSmsCount = 0x0005,
            FormatMmcMicrosdCard = 0x0006,
            QueryDeviceUnlockKeyword = 0x0007,
            DeviceUnlockKeyword = 0x0008,
            ManageDeviceUnlockPasswordSha1 = 0x0009,
            RequestLlsFuelIds = 0x000A,
            RequestAvlDataRecordsCount = 0x000B,
            RequestAvlDataRecords = 0x000C,
            DeleteAvlDataRecords = 0x000D,
            GetDeviceInfo = 0x0010,
            GetGnssInfo = 0x0011,
            GetGsmInfo = 0x0012,
            RequestIoInfo = 0x0013,
            RequestObdInfo = 0x0014,
            RequestLvcanInfo = 0x0015,
            DiscoverBleDevices = 0x0018,
            GetBleServices = 0x0019,
            RequestAccelerationCapture = 0x0020,
            StopAccelerationCapture = 0x0021,
            UploadAccelerationData = 0x0022,
            DoutControl = 0x0023,
            FileManagement = 0x0029,
            FileDataPacket = 0x002A,
            StartDataDeviceFirmware = 0x002B,
            FileDownloadCompleted = 0x002C,
            RequestDallasTemperatureIds = 0x0030,
            RequestLoginListIds = 0x0031,
            FmsGet = 0x0038,
            CanFMBGet = 0x0039,
            TCO12Get = 0x003A,
            GetExtendedStatusData = 0x0040
        }

        /// <summary>
        /// Most responses carry their command's id with the top bit set. For example, GetDeviceInfo
        /// 0x0010 is answered by DeviceInfoResponse 0x8010 and GetStatusData 0x0001 by StatusData
        /// 0x8001.
        /// </summary>
        public enum ResponseId : ushort
        {
            /// <summary>
            /// This is the top bit alone, the id a command 0x0000 would map to.
            /// </summary>
            Ack = 0x8000,
            StatusData = 0x8001,
            ResetSentDataAck = 0x8002,
            ResetReceivedDataAck = 0x8003,
            ResetSentSmsAck = 0x8004,
            ResetReceivedSmsAck = 0x8005,
            FormatSdAck = 0x8006,
            LlsFuelIds = 0x800A,
            AvlDataRecordsCount = 0x800B,
            AvlDataRecord = 0x800C,
            RecordsCount = 0x800D,
            DeviceInfoResponse = 0x8010,
            GnssInfoResponse = 0x8011,
            GsmInfoResponse = 0x8012,
            IoInfoResponse = 0x8013,
            ObdInfo = 0x8014,
            LvcanInfo = 0x8015,
            ScanBtBleDevicesResponse = 0x8018,
            ConnectToBtBleDevice = 0x8019,
            StartReadAcc = 0x8020,
            StopReadAcc = 0x8021,
            GetAccResult = 0x8022,
            ToggleDout = 0x8023,
            FileManagementRequestResponse = 0x8029,
            FileDataAckNack = 0x802A,
            FileDownloadChunk = 0x802C,
            DallasTemperatureIds = 0x8030,
            LoginListIds = 0x8031,
            FmsInfo = 0x8038,
            ManualCanInfo = 0x8039,
            TachographInfo = 0x803A,
            ExtendedStatusData = 0x8040
        }
    }
}
