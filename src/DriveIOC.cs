/*
 * Declares the P/Invoke bindings into the native NavDrive library. Open returns a pointer to the
 * device block, and every other call takes that pointer: some query readings and scan samples,
 * others write parameters, switch the laser or start and stop a recording. The tests see parameter
 * commands land as 16-bit words in the block.
 */
using System;
using System.Runtime.InteropServices;

namespace NavRangerClient
{
	/// <summary>
	/// The driver's device block. It belongs to the driver, so it has no fields here: the forms
	/// only hold a pointer to it and read its 16-bit words by offset.
	/// </summary>
	public struct CNavDriveIO
	{
	}

	/// <summary>
	/// The entry points of the native NavDrive library. Results the driver gives as C int are
	/// taken as bool.
	/// </summary>
	public static unsafe class DriveIOC
	{
		// open and service the device
		[DllImport("NavDrive")] public static extern CNavDriveIO *NavDrive_Open();
		/// <summary>
		/// Program calls this only after NavView has closed and the control window is disposed, so
		/// the control window's timer no longer reads the block.
		/// </summary>
		[DllImport("NavDrive")] public static extern void NavDrive_Close(CNavDriveIO *theIO);
		/// <summary>
		/// The tests wait and then call this before they read a new revolution or stop a recording.
		/// </summary>
		[DllImport("NavDrive")] public static extern void NavDrive_ProcessIsocEvents(CNavDriveIO *theIO);

		// readings
		[DllImport("NavDrive")] public static extern double NavDrive_GetDistAvg(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern double NavDrive_GetDistStDev(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern double NavDrive_GetDist(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern double NavDrive_GetTemp(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern double NavDrive_GetTempIMU(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern double NavDrive_GetSupplyVoltage(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetWidth(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetCycleTime(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetLaserPower(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetRotPeriod(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetAccelerometerX(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetAccelerometerY(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetAccelerometerZ(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetGyroscopeX(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetGyroscopeY(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetGyroscopeZ(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetMagnetometerX(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetMagnetometerY(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetMagnetometerZ(CNavDriveIO *theIO);
		/// <summary>
		/// Under default marshalling a bool return is read as a 4-byte value, and any non-zero
		/// result means true.
		/// </summary>
		[DllImport("NavDrive")] public static extern bool NavDrive_IsParamDataValid(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern bool NavDrive_IsLaserOn(CNavDriveIO *theIO);

		// the last revolution of the scan
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetScanSize(CNavDriveIO *theIO);
		/// <summary>
		/// The view draws sample 0 right of the centre and sample GetScanSize/4 straight up, at
		/// dist / 120 * 200 pixels for a limit of 120 on a 200-pixel scale.
		/// </summary>
		[DllImport("NavDrive")] public static extern double NavDrive_GetScanDist(CNavDriveIO *theIO, Int32 theIndex);
		[DllImport("NavDrive")] public static extern Int32 NavDrive_GetScanWidth(CNavDriveIO *theIO, Int32 theIndex);

		// commands
		[DllImport("NavDrive")] public static extern void NavDrive_LaserOn(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern void NavDrive_LaserOff(CNavDriveIO *theIO);
		/// <summary>
		/// After setting far gain to 321, saving, then setting 5, this brings word 1 back to 321.
		/// </summary>
		[DllImport("NavDrive")] public static extern void NavDrive_RestoreParams(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern void NavDrive_SaveParams(CNavDriveIO *theIO);
		/// <summary>
		/// The tests read this value back as word 1 of the block; close gain, threshold and APD
		/// voltage land in words 2 to 4, and the three Cal updates in words 5 to 7.
		/// </summary>
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateFarGain(CNavDriveIO *theIO, Int32 theValue);
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateCloseGain(CNavDriveIO *theIO, Int32 theValue);
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateThreshold(CNavDriveIO *theIO, Int32 theValue);
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateAPDVoltage(CNavDriveIO *theIO, Int32 theValue);
		/// <summary>
		/// The value is taken as the rotation period: sending 500 makes GetRotPeriod return 500.
		/// </summary>
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateScanRate(CNavDriveIO *theIO, Int32 theValue);
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateCalDistGain(CNavDriveIO *theIO, Int32 theValue);
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateCalWidthGain(CNavDriveIO *theIO, Int32 theValue);
		[DllImport("NavDrive")] public static extern void NavDrive_UpdateCalOffset(CNavDriveIO *theIO, Int32 theValue);

		// recording
		[DllImport("NavDrive")] public static extern void NavDrive_StartFileWrite(CNavDriveIO *theIO, string theFileName);
		[DllImport("NavDrive")] public static extern void NavDrive_StopFileWrite(CNavDriveIO *theIO);
		[DllImport("NavDrive")] public static extern bool NavDrive_IsWritingFile(CNavDriveIO *theIO);
	}
}
