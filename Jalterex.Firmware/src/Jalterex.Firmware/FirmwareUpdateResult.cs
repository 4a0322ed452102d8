using System;
using System.ComponentModel;

namespace Jalterex.Firmware
{
	/// <summary>
	/// Members take the implicit values 0 to 4 in declaration order, so inserting or reordering a
	/// member changes the number behind every later one.
	/// </summary>
	public enum UartBootModeStatusType : int
	{
		Ok,
		FotaRunning,
		NoSdCard,
		AnotherPortRunning,
		NoFreeSpace
	}

	/// <summary>
	/// The values are fixed explicitly. Ok is zero and every failure is negative, so these members
	/// can be cast to and from the raw integer codes.
	/// </summary>
	public enum Transmission : int
	{
		Ok = 0,
		FSeek = -1,
		FRead = -2,
		InvalidHeader = -3,
		HeadPtrNull = -4,
		DevIdMismatch = -5,
		NotAllowed = -6,
		InvalidParam = -7,
		InvalidSpecId = -8
	}

	/// <summary>
	/// Numbering is implicit, so inserting a member shifts every later value. The Description text
	/// is what is shown for each result. Several NotAccepted members mirror one Transmission member
	/// each.
	/// </summary>
	public enum FirmwareUpdateResultType : int
	{
		[Description("Firmware successfuly updated")]
		Ok,

		[Description("Canceled")]
		Canceled,

		[Description("Can't read/write")]
		CantReadWrite,

		[Description("Invalid firmware")]
		InvalidFw,

		[Description("Invalid IMEI")]
		InvalidImei,

		[Description("Firmware do not match")]
		FwNotMatch,

		[Description("Firmware update not allowed")]
		FwUpdateNotAllowed,

		// Not accepted
		[Description("FSeek")]
		NotAcceptedFseek,

		[Description("FRead")]
		NotAcceptedFRead,

		[Description("InvalidHeader")]
		NotAcceptedInvalidHeader,

		[Description("HeadPtrNull")]
		NotAcceptedHeadPtrNull,

		[Description("DevIdMismatch")]
		NotAcceptedDevIdMismatch,

		[Description("Firmware update not allowed")]
		NotAcceptedNotAllowed,

		[Description("InvalidParam")]
		NotAcceptedInvalidParam,

		[Description("InvalidSpecId")]
		NotAcceptedInvalidSpecId,

		[Description("Firmware update failed. Unknown error")]
		NotAcceptedUnknown,

		// Uart
		[Description("Error, FOTA running.")]
		UartFotaRunning,

		[Description("Error, No SD card.")]
		UartNoSdCard,

		[Description("Error, Updater already running on another port.")]
		UartAnotherPortRunning,

		[Description("Error, Not enough space on SD card.")]
		UartNoFreeSpace,

		[Description("Failed enter UART mode")]
		UpdatedFailedEnterUart,

		[Description("Failed to build packets")]
		UpdatedFailedBuildPackets,

		[Description("Failed to update")]
		UpdatedFailed,

		[Description("Two stages update required")]
		TwoStages,

		[Description("FW update must be extended")]
		FwUpdateMustBeExtended
	}

	/// <summary>
	/// Being a struct, default(FirmwareUpdateResult) has Type Ok (value 0) and a null Transmission.
	/// An uninitialised result therefore reads as success.
	/// </summary>
	public struct FirmwareUpdateResult
	{
		public readonly FirmwareUpdateResultType Type;
		/// <summary>
		/// Only the NotAccepted factories set this; every other result leaves it null.
		/// </summary>
		public readonly Transmission? Transmission;
		public readonly string Message;

		FirmwareUpdateResult(FirmwareUpdateResultType type)
		{
			Type = type;
			Transmission = null;
			Message = null;
		}

		FirmwareUpdateResult(FirmwareUpdateResultType type, Transmission transmission)
		{
			Type = type;
			Transmission = transmission;
			Message = null;
		}

		public static FirmwareUpdateResult Ok() => new FirmwareUpdateResult(FirmwareUpdateResultType.Ok);

		public static FirmwareUpdateResult UpdateFailed() => new FirmwareUpdateResult(FirmwareUpdateResultType.UpdatedFailed);

		public static FirmwareUpdateResult Cancelled() => new FirmwareUpdateResult(FirmwareUpdateResultType.Canceled);

		public static FirmwareUpdateResult NotAcceptedUnknown() => new FirmwareUpdateResult(FirmwareUpdateResultType.NotAcceptedUnknown);

		public static FirmwareUpdateResult FwUpdateMustBeExtended() => new FirmwareUpdateResult(FirmwareUpdateResultType.FwUpdateMustBeExtended);

		public static FirmwareUpdateResult FwNotMatch() => new FirmwareUpdateResult(FirmwareUpdateResultType.FwNotMatch);

		public static FirmwareUpdateResult InvalidImei() => new FirmwareUpdateResult(FirmwareUpdateResultType.InvalidImei);

		public static FirmwareUpdateResult InvalidFw() => new FirmwareUpdateResult(FirmwareUpdateResultType.InvalidFw);

		// Uart
		public static FirmwareUpdateResult FotaRunning() => new FirmwareUpdateResult(FirmwareUpdateResultType.UartFotaRunning);

		public static FirmwareUpdateResult AnotherPortRunning() => new FirmwareUpdateResult(FirmwareUpdateResultType.UartAnotherPortRunning);

		public static FirmwareUpdateResult NoFreeSpace() => new FirmwareUpdateResult(FirmwareUpdateResultType.UartNoFreeSpace);

		public static FirmwareUpdateResult NoSdCard() => new FirmwareUpdateResult(FirmwareUpdateResultType.UartNoSdCard);

		// Not accepted
		public static FirmwareUpdateResult NotAcceptedVersion() => new FirmwareUpdateResult(
			FirmwareUpdateResultType.NotAcceptedNotAllowed,
			Firmware.Transmission.NotAllowed
		);

		public static FirmwareUpdateResult NotAcceptedDeviceId() => new FirmwareUpdateResult(
			FirmwareUpdateResultType.NotAcceptedDevIdMismatch,
			Firmware.Transmission.DevIdMismatch
		);

		public static FirmwareUpdateResult NotAcceptedSpecId() => new FirmwareUpdateResult(
			FirmwareUpdateResultType.NotAcceptedInvalidSpecId,
			Firmware.Transmission.InvalidSpecId
		);
	}
}
