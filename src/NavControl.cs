/*
 * Polls a native drive object through DriveIOC calls on each tick of a Windows Forms timer, shows
 * its readings in text boxes and progress bars, and sends operator-entered parameters back through
 * the Set buttons. The host must hand in the CNavDriveIO pointer and both Int32 limit pointers
 * before the timer first fires, because UpdateFields dereferences all three on every tick. Each
 * tick runs UpdateFields, then SetButtons. Button handlers only issue commands, and their captions
 * catch up from the device's reported state on a later tick. Editable boxes use TextBox.Modified
 * as a lock: a typed value survives refreshes until its Set button reads it through
 * ConvStringToInt32, which clears the flag.
 */
using System;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;

namespace NavRangerClient
{
	public partial class NavControl : System.Windows.Forms.Form
	{

		/// <summary>
		/// Native drive object held by the host. Every DriveIOC call receives it, and UpdateFields
		/// also reads unsigned 16-bit words directly from its first bytes. This form neither
		/// allocates nor releases it.
		/// </summary>
		protected unsafe CNavDriveIO *mNavDriveIO;
		/// <summary>
		/// Starts false, matching the designer's "Start File Write" caption. SetButtons replaces it
		/// whenever it rewrites that caption.
		/// </summary>
		protected bool mPrevWritingState;				// used for button enabling
		protected bool mPrevLaserOnState;				// used for button enabling
		/// <summary>
		/// The host owns this value. It is re-read on every tick as the maximum of both distance
		/// bars, so a change made through it shows on the next tick.
		/// </summary>
		protected unsafe Int32 *mMaxDistPtr;
		/// <summary>
		/// Re-read on every tick as the width bar's maximum, in the same way as the distance limit.
		/// </summary>
		protected unsafe Int32 *mMaxWidthPtr;

		private System.Windows.Forms.Button ButtonLaserState;
		private System.Windows.Forms.Label LabelFilteredDistance;
		private System.Windows.Forms.Label LabelStandardDev;
		private System.Windows.Forms.Label LabelCurentDistance;
		private System.Windows.Forms.Label LabelWidth;
		private System.Windows.Forms.TextBox ValBoxFilteredDistance;
		private System.Windows.Forms.ProgressBar BarFilteredDistance;
		private System.Windows.Forms.Button ButtonRestoreParams;
		private System.Windows.Forms.Label LabelRotationTime;
		private System.Windows.Forms.Label LabelTemperature;
		private System.Windows.Forms.Label LabelLaserState;
		private System.Windows.Forms.Button ButtonSaveFile;
		private System.Windows.Forms.ProgressBar BarStdDev;
		private System.Windows.Forms.TextBox ValBoxStdDev;
		/// <summary>
		/// No interval is set, so it ticks at the Windows Forms default of 100 ms. It is enabled as
		/// soon as InitializeComponent runs.
		/// </summary>
		private System.Windows.Forms.Timer ControlTimer;
		private System.Windows.Forms.Button ButtonSetFarGain;
		private System.Windows.Forms.TextBox ValBoxFarGain;
		private System.Windows.Forms.TextBox ValBoxCloseGain;
		private System.Windows.Forms.Button ButtonSetCloseGain;
		private System.Windows.Forms.TextBox ValBoxThreshold;
		private System.Windows.Forms.Button ButtonSetThreshold;
		private System.Windows.Forms.TextBox ValBoxAPDVoltage;
		private System.Windows.Forms.Button ButtonSetAPDVoltage;
		private System.Windows.Forms.ProgressBar BarCurDistance;
		private System.Windows.Forms.TextBox ValBoxCurDistance;
		private System.Windows.Forms.ProgressBar BarWidth;
		private System.Windows.Forms.TextBox ValBoxWidth;
		private System.Windows.Forms.ProgressBar BarCurRotTime;
		private System.Windows.Forms.TextBox ValBoxRotTime;
		private System.Windows.Forms.ProgressBar BarTemperature;
		private System.Windows.Forms.TextBox ValBoxTemperature;
		private System.Windows.Forms.ProgressBar BarCycleTime;
		private System.Windows.Forms.TextBox ValBoxCycleTime;
		private System.Windows.Forms.Label LabelCycleTime;
		private System.Windows.Forms.TextBox ValBoxTemperatureIMU;
		private System.Windows.Forms.TextBox ValBoxLaserPower;
		private System.Windows.Forms.Label LabelLaserPower;
		private System.Windows.Forms.TextBox ValBoxSupplyVoltage;
		private System.Windows.Forms.Label LabelSupplyVoltage;
		private System.Windows.Forms.TextBox ValBoxAccelX;
		private System.Windows.Forms.Label LabelAcceleromenter;
		private System.Windows.Forms.TextBox ValBoxAccelY;
		private System.Windows.Forms.TextBox ValBoxAccelZ;
		private System.Windows.Forms.TextBox ValBoxGyroZ;
		private System.Windows.Forms.TextBox ValBoxGyroY;
		private System.Windows.Forms.TextBox ValBoxGyroX;
		private System.Windows.Forms.Label LabelGyroscope;
		private System.Windows.Forms.TextBox ValBoxMagnZ;
		private System.Windows.Forms.TextBox ValBoxMagnY;
		private System.Windows.Forms.TextBox ValBoxMagnX;
		private System.Windows.Forms.Label labelMagnetometer;
		private System.Windows.Forms.Button ButtonSetScanRate;
		private System.Windows.Forms.TextBox ValBoxCalDistGain;
		private System.Windows.Forms.Button ButtonSetCalDistGain;
		private System.Windows.Forms.TextBox ValBoxCalWidthGain;
		private System.Windows.Forms.Button ButtonSetCalWidthGain;
		private System.Windows.Forms.TextBox ValBoxCalOffset;
		private System.Windows.Forms.Button ButtonSetCalOffset;
		private System.Windows.Forms.Button ButtonSaveParams;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Shows the name of the most recently started file. It is empty until the first start.
		/// </summary>
		private System.Windows.Forms.Label TextFileName;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// If building the controls throws, the exception is swallowed after Dispose, so the caller
		/// still receives an instance that is already disposed.
		/// </summary>
		public NavControl()
		{
			//
			// Required for Windows Form Designer support
			//
			try
			{
				InitializeComponent();

				// default values
				mPrevWritingState=false;
				mPrevLaserOnState=false;
			} 
			catch (Exception e) 
			{
				Dispose();
			}
		}

		/// <summary>
		/// Call this before the timer first ticks. Every tick and button handler passes this
		/// pointer on without a null check.
		/// </summary>
		public unsafe void SetNavdriveIO(CNavDriveIO *theMainIO)
		{
			mNavDriveIO=theMainIO;
		}

		public unsafe void SetMaxDistPtr(Int32 *theDistPtr)
		{
			mMaxDistPtr=theDistPtr;
		}

		public unsafe void SetMaxWidthPtr(Int32 *theWidthPtr)
		{
			mMaxWidthPtr=theWidthPtr;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit dispose releases the designer container. That container includes
			// ControlTimer, so disposing it also stops further ticks.
			if(disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ButtonLaserState = new System.Windows.Forms.Button();
			this.LabelFilteredDistance = new System.Windows.Forms.Label();
			this.LabelStandardDev = new System.Windows.Forms.Label();
			this.LabelCurentDistance = new System.Windows.Forms.Label();
			this.LabelWidth = new System.Windows.Forms.Label();
			this.ValBoxFilteredDistance = new System.Windows.Forms.TextBox();
			this.BarFilteredDistance = new System.Windows.Forms.ProgressBar();
			this.ButtonRestoreParams = new System.Windows.Forms.Button();
			this.LabelRotationTime = new System.Windows.Forms.Label();
			this.LabelTemperature = new System.Windows.Forms.Label();
			this.LabelLaserState = new System.Windows.Forms.Label();
			this.ButtonSaveFile = new System.Windows.Forms.Button();
			this.BarStdDev = new System.Windows.Forms.ProgressBar();
			this.ValBoxStdDev = new System.Windows.Forms.TextBox();
			this.ControlTimer = new System.Windows.Forms.Timer(this.components);
			this.ButtonSetFarGain = new System.Windows.Forms.Button();
			this.ValBoxFarGain = new System.Windows.Forms.TextBox();
			this.ValBoxCloseGain = new System.Windows.Forms.TextBox();
			this.ButtonSetCloseGain = new System.Windows.Forms.Button();
			this.ValBoxThreshold = new System.Windows.Forms.TextBox();
			this.ButtonSetThreshold = new System.Windows.Forms.Button();
			this.ValBoxAPDVoltage = new System.Windows.Forms.TextBox();
			this.ButtonSetAPDVoltage = new System.Windows.Forms.Button();
			this.BarCurDistance = new System.Windows.Forms.ProgressBar();
			this.ValBoxCurDistance = new System.Windows.Forms.TextBox();
			this.BarWidth = new System.Windows.Forms.ProgressBar();
			this.ValBoxWidth = new System.Windows.Forms.TextBox();
			this.BarCurRotTime = new System.Windows.Forms.ProgressBar();
			this.ValBoxRotTime = new System.Windows.Forms.TextBox();
			this.BarTemperature = new System.Windows.Forms.ProgressBar();
			this.ValBoxTemperature = new System.Windows.Forms.TextBox();
			this.BarCycleTime = new System.Windows.Forms.ProgressBar();
			this.ValBoxCycleTime = new System.Windows.Forms.TextBox();
			this.LabelCycleTime = new System.Windows.Forms.Label();
			this.ValBoxTemperatureIMU = new System.Windows.Forms.TextBox();
			this.ValBoxLaserPower = new System.Windows.Forms.TextBox();
			this.LabelLaserPower = new System.Windows.Forms.Label();
			this.ValBoxSupplyVoltage = new System.Windows.Forms.TextBox();
			this.LabelSupplyVoltage = new System.Windows.Forms.Label();
			this.ValBoxAccelX = new System.Windows.Forms.TextBox();
			this.LabelAcceleromenter = new System.Windows.Forms.Label();
			this.ValBoxAccelY = new System.Windows.Forms.TextBox();
			this.ValBoxAccelZ = new System.Windows.Forms.TextBox();
			this.ValBoxGyroZ = new System.Windows.Forms.TextBox();
			this.ValBoxGyroY = new System.Windows.Forms.TextBox();
			this.ValBoxGyroX = new System.Windows.Forms.TextBox();
			this.LabelGyroscope = new System.Windows.Forms.Label();
			this.ValBoxMagnZ = new System.Windows.Forms.TextBox();
			this.ValBoxMagnY = new System.Windows.Forms.TextBox();
			this.ValBoxMagnX = new System.Windows.Forms.TextBox();
			this.labelMagnetometer = new System.Windows.Forms.Label();
			this.ButtonSetScanRate = new System.Windows.Forms.Button();
			this.ValBoxCalDistGain = new System.Windows.Forms.TextBox();
			this.ButtonSetCalDistGain = new System.Windows.Forms.Button();
			this.ValBoxCalWidthGain = new System.Windows.Forms.TextBox();
			this.ButtonSetCalWidthGain = new System.Windows.Forms.Button();
			this.ValBoxCalOffset = new System.Windows.Forms.TextBox();
			this.ButtonSetCalOffset = new System.Windows.Forms.Button();
			this.ButtonSaveParams = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.TextFileName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ButtonLaserState
			// 
			this.ButtonLaserState.Location = new System.Drawing.Point(284, 16);
			this.ButtonLaserState.Name = "ButtonLaserState";
			this.ButtonLaserState.Size = new System.Drawing.Size(183, 23);
			this.ButtonLaserState.TabIndex = 0;
			this.ButtonLaserState.Text = "Laser Is On";
			this.ButtonLaserState.UseVisualStyleBackColor = true;
			this.ButtonLaserState.Click += new System.EventHandler(this.LaserStateControl_Click);
			// 
			// LabelFilteredDistance
			// 
			this.LabelFilteredDistance.AutoSize = true;
			this.LabelFilteredDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelFilteredDistance.Location = new System.Drawing.Point(20, 58);
			this.LabelFilteredDistance.Name = "LabelFilteredDistance";
			this.LabelFilteredDistance.Size = new System.Drawing.Size(129, 20);
			this.LabelFilteredDistance.TabIndex = 1;
			this.LabelFilteredDistance.Text = "Filtered Distance";
			// 
			// LabelStandardDev
			// 
			this.LabelStandardDev.AutoSize = true;
			this.LabelStandardDev.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelStandardDev.Location = new System.Drawing.Point(42, 87);
			this.LabelStandardDev.Name = "LabelStandardDev";
			this.LabelStandardDev.Size = new System.Drawing.Size(107, 20);
			this.LabelStandardDev.TabIndex = 2;
			this.LabelStandardDev.Text = "Standard Dev";
			// 
			// LabelCurentDistance
			// 
			this.LabelCurentDistance.AutoSize = true;
			this.LabelCurentDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelCurentDistance.Location = new System.Drawing.Point(20, 116);
			this.LabelCurentDistance.Name = "LabelCurentDistance";
			this.LabelCurentDistance.Size = new System.Drawing.Size(129, 20);
			this.LabelCurentDistance.TabIndex = 3;
			this.LabelCurentDistance.Text = "Current Distance";
			// 
			// LabelWidth
			// 
			this.LabelWidth.AutoSize = true;
			this.LabelWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelWidth.Location = new System.Drawing.Point(99, 145);
			this.LabelWidth.Name = "LabelWidth";
			this.LabelWidth.Size = new System.Drawing.Size(50, 20);
			this.LabelWidth.TabIndex = 4;
			this.LabelWidth.Text = "Width";
			// 
			// ValBoxFilteredDistance
			// 
			this.ValBoxFilteredDistance.Location = new System.Drawing.Point(162, 58);
			this.ValBoxFilteredDistance.MaxLength = 6;
			this.ValBoxFilteredDistance.Name = "ValBoxFilteredDistance";
			this.ValBoxFilteredDistance.Size = new System.Drawing.Size(100, 20);
			this.ValBoxFilteredDistance.TabIndex = 5;
			// 
			// BarFilteredDistance
			// 
			this.BarFilteredDistance.Location = new System.Drawing.Point(284, 57);
			this.BarFilteredDistance.Maximum = 1000;
			this.BarFilteredDistance.Name = "BarFilteredDistance";
			this.BarFilteredDistance.Size = new System.Drawing.Size(373, 23);
			this.BarFilteredDistance.Step = 1;
			this.BarFilteredDistance.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.BarFilteredDistance.TabIndex = 6;
			// 
			// ButtonRestoreParams
			// 
			this.ButtonRestoreParams.Location = new System.Drawing.Point(40, 16);
			this.ButtonRestoreParams.Name = "ButtonRestoreParams";
			this.ButtonRestoreParams.Size = new System.Drawing.Size(183, 23);
			this.ButtonRestoreParams.TabIndex = 7;
			this.ButtonRestoreParams.Text = "Restore Parameters";
			this.ButtonRestoreParams.UseVisualStyleBackColor = true;
			this.ButtonRestoreParams.Click += new System.EventHandler(this.ButtonRestoreParams_Click);
			// 
			// LabelRotationTime
			// 
			this.LabelRotationTime.AutoSize = true;
			this.LabelRotationTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelRotationTime.Location = new System.Drawing.Point(40, 351);
			this.LabelRotationTime.Name = "LabelRotationTime";
			this.LabelRotationTime.Size = new System.Drawing.Size(0, 20);
			this.LabelRotationTime.TabIndex = 8;
			// 
			// LabelTemperature
			// 
			this.LabelTemperature.AutoSize = true;
			this.LabelTemperature.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelTemperature.Location = new System.Drawing.Point(49, 203);
			this.LabelTemperature.Name = "LabelTemperature";
			this.LabelTemperature.Size = new System.Drawing.Size(100, 20);
			this.LabelTemperature.TabIndex = 9;
			this.LabelTemperature.Text = "Temperature";
			// 
			// LabelLaserState
			// 
			this.LabelLaserState.AutoSize = true;
			this.LabelLaserState.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelLaserState.Location = new System.Drawing.Point(40, 411);
			this.LabelLaserState.Name = "LabelLaserState";
			this.LabelLaserState.Size = new System.Drawing.Size(0, 20);
			this.LabelLaserState.TabIndex = 10;
			// 
			// ButtonSaveFile
			// 
			this.ButtonSaveFile.Location = new System.Drawing.Point(44, 300);
			this.ButtonSaveFile.Name = "ButtonSaveFile";
			this.ButtonSaveFile.Size = new System.Drawing.Size(103, 23);
			this.ButtonSaveFile.TabIndex = 11;
			this.ButtonSaveFile.Text = "Start File Write";
			this.ButtonSaveFile.UseVisualStyleBackColor = true;
			this.ButtonSaveFile.Click += new System.EventHandler(this.ButtonSaveFile_Click);
			// 
			// BarStdDev
			// 
			this.BarStdDev.Location = new System.Drawing.Point(284, 86);
			this.BarStdDev.Name = "BarStdDev";
			this.BarStdDev.Size = new System.Drawing.Size(373, 23);
			this.BarStdDev.Step = 1;
			this.BarStdDev.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.BarStdDev.TabIndex = 13;
			// 
			// ValBoxStdDev
			// 
			this.ValBoxStdDev.Location = new System.Drawing.Point(162, 87);
			this.ValBoxStdDev.MaxLength = 6;
			this.ValBoxStdDev.Name = "ValBoxStdDev";
			this.ValBoxStdDev.Size = new System.Drawing.Size(100, 20);
			this.ValBoxStdDev.TabIndex = 12;
			// 
			// ControlTimer
			// 
			this.ControlTimer.Enabled = true;
			this.ControlTimer.Tick += new System.EventHandler(this.ControlTimer_Tick);
			// 
			// ButtonSetFarGain
			// 
			this.ButtonSetFarGain.Location = new System.Drawing.Point(44, 381);
			this.ButtonSetFarGain.Name = "ButtonSetFarGain";
			this.ButtonSetFarGain.Size = new System.Drawing.Size(103, 23);
			this.ButtonSetFarGain.TabIndex = 14;
			this.ButtonSetFarGain.Text = "Set Far Gain";
			this.ButtonSetFarGain.UseVisualStyleBackColor = true;
			this.ButtonSetFarGain.Click += new System.EventHandler(this.ButtonSetFarGain_Click);
			// 
			// ValBoxFarGain
			// 
			this.ValBoxFarGain.Location = new System.Drawing.Point(163, 382);
			this.ValBoxFarGain.Name = "ValBoxFarGain";
			this.ValBoxFarGain.Size = new System.Drawing.Size(100, 20);
			this.ValBoxFarGain.TabIndex = 15;
			this.ValBoxFarGain.Text = "0";
			// 
			// ValBoxCloseGain
			// 
			this.ValBoxCloseGain.Location = new System.Drawing.Point(163, 411);
			this.ValBoxCloseGain.Name = "ValBoxCloseGain";
			this.ValBoxCloseGain.Size = new System.Drawing.Size(100, 20);
			this.ValBoxCloseGain.TabIndex = 17;
			this.ValBoxCloseGain.Text = "0";
			// 
			// ButtonSetCloseGain
			// 
			this.ButtonSetCloseGain.Location = new System.Drawing.Point(44, 410);
			this.ButtonSetCloseGain.Name = "ButtonSetCloseGain";
			this.ButtonSetCloseGain.Size = new System.Drawing.Size(103, 23);
			this.ButtonSetCloseGain.TabIndex = 16;
			this.ButtonSetCloseGain.Text = "Set Close Gain";
			this.ButtonSetCloseGain.UseVisualStyleBackColor = true;
			this.ButtonSetCloseGain.Click += new System.EventHandler(this.ButtonSetCloseGain_Click);
			// 
			// ValBoxThreshold
			// 
			this.ValBoxThreshold.Location = new System.Drawing.Point(163, 440);
			this.ValBoxThreshold.Name = "ValBoxThreshold";
			this.ValBoxThreshold.Size = new System.Drawing.Size(100, 20);
			this.ValBoxThreshold.TabIndex = 19;
			this.ValBoxThreshold.Text = "0";
			// 
			// ButtonSetThreshold
			// 
			this.ButtonSetThreshold.Location = new System.Drawing.Point(44, 439);
			this.ButtonSetThreshold.Name = "ButtonSetThreshold";
			this.ButtonSetThreshold.Size = new System.Drawing.Size(103, 23);
			this.ButtonSetThreshold.TabIndex = 18;
			this.ButtonSetThreshold.Text = "Set Threshold";
			this.ButtonSetThreshold.UseVisualStyleBackColor = true;
			this.ButtonSetThreshold.Click += new System.EventHandler(this.ButtonSetThreshold_Click);
			// 
			// ValBoxAPDVoltage
			// 
			this.ValBoxAPDVoltage.Location = new System.Drawing.Point(163, 469);
			this.ValBoxAPDVoltage.Name = "ValBoxAPDVoltage";
			this.ValBoxAPDVoltage.Size = new System.Drawing.Size(100, 20);
			this.ValBoxAPDVoltage.TabIndex = 21;
			this.ValBoxAPDVoltage.Text = "0";
			// 
			// ButtonSetAPDVoltage
			// 
			this.ButtonSetAPDVoltage.Location = new System.Drawing.Point(44, 468);
			this.ButtonSetAPDVoltage.Name = "ButtonSetAPDVoltage";
			this.ButtonSetAPDVoltage.Size = new System.Drawing.Size(103, 23);
			this.ButtonSetAPDVoltage.TabIndex = 20;
			this.ButtonSetAPDVoltage.Text = "Set APD Voltage";
			this.ButtonSetAPDVoltage.UseVisualStyleBackColor = true;
			this.ButtonSetAPDVoltage.Click += new System.EventHandler(this.ButtonSetAPDVoltage_Click);
			// 
			// BarCurDistance
			// 
			this.BarCurDistance.Location = new System.Drawing.Point(284, 115);
			this.BarCurDistance.Name = "BarCurDistance";
			this.BarCurDistance.Size = new System.Drawing.Size(373, 23);
			this.BarCurDistance.Step = 1;
			this.BarCurDistance.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.BarCurDistance.TabIndex = 25;
			// 
			// ValBoxCurDistance
			// 
			this.ValBoxCurDistance.Location = new System.Drawing.Point(162, 116);
			this.ValBoxCurDistance.Name = "ValBoxCurDistance";
			this.ValBoxCurDistance.Size = new System.Drawing.Size(100, 20);
			this.ValBoxCurDistance.TabIndex = 24;
			// 
			// BarWidth
			// 
			this.BarWidth.Location = new System.Drawing.Point(284, 144);
			this.BarWidth.Name = "BarWidth";
			this.BarWidth.Size = new System.Drawing.Size(373, 23);
			this.BarWidth.Step = 1;
			this.BarWidth.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.BarWidth.TabIndex = 27;
			// 
			// ValBoxWidth
			// 
			this.ValBoxWidth.Location = new System.Drawing.Point(162, 145);
			this.ValBoxWidth.Name = "ValBoxWidth";
			this.ValBoxWidth.Size = new System.Drawing.Size(100, 20);
			this.ValBoxWidth.TabIndex = 26;
			// 
			// BarCurRotTime
			// 
			this.BarCurRotTime.Location = new System.Drawing.Point(285, 340);
			this.BarCurRotTime.Maximum = 10000;
			this.BarCurRotTime.Name = "BarCurRotTime";
			this.BarCurRotTime.Size = new System.Drawing.Size(373, 23);
			this.BarCurRotTime.Step = 1;
			this.BarCurRotTime.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.BarCurRotTime.TabIndex = 29;
			// 
			// ValBoxRotTime
			// 
			this.ValBoxRotTime.Location = new System.Drawing.Point(163, 341);
			this.ValBoxRotTime.Name = "ValBoxRotTime";
			this.ValBoxRotTime.Size = new System.Drawing.Size(100, 20);
			this.ValBoxRotTime.TabIndex = 28;
			// 
			// BarTemperature
			// 
			this.BarTemperature.Location = new System.Drawing.Point(401, 202);
			this.BarTemperature.Maximum = 180;
			this.BarTemperature.Name = "BarTemperature";
			this.BarTemperature.Size = new System.Drawing.Size(256, 23);
			this.BarTemperature.Step = 1;
			this.BarTemperature.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.BarTemperature.TabIndex = 31;
			// 
			// ValBoxTemperature
			// 
			this.ValBoxTemperature.Location = new System.Drawing.Point(162, 203);
			this.ValBoxTemperature.Name = "ValBoxTemperature";
			this.ValBoxTemperature.Size = new System.Drawing.Size(100, 20);
			this.ValBoxTemperature.TabIndex = 30;
			// 
			// BarCycleTime
			// 
			this.BarCycleTime.Location = new System.Drawing.Point(284, 173);
			this.BarCycleTime.Maximum = 2000;
			this.BarCycleTime.Name = "BarCycleTime";
			this.BarCycleTime.Size = new System.Drawing.Size(373, 23);
			this.BarCycleTime.Step = 1;
			this.BarCycleTime.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.BarCycleTime.TabIndex = 39;
			// 
			// ValBoxCycleTime
			// 
			this.ValBoxCycleTime.Location = new System.Drawing.Point(162, 174);
			this.ValBoxCycleTime.Name = "ValBoxCycleTime";
			this.ValBoxCycleTime.Size = new System.Drawing.Size(100, 20);
			this.ValBoxCycleTime.TabIndex = 38;
			// 
			// LabelCycleTime
			// 
			this.LabelCycleTime.AutoSize = true;
			this.LabelCycleTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelCycleTime.Location = new System.Drawing.Point(64, 174);
			this.LabelCycleTime.Name = "LabelCycleTime";
			this.LabelCycleTime.Size = new System.Drawing.Size(85, 20);
			this.LabelCycleTime.TabIndex = 37;
			this.LabelCycleTime.Text = "Cycle Time";
			// 
			// ValBoxTemperatureIMU
			// 
			this.ValBoxTemperatureIMU.Location = new System.Drawing.Point(284, 203);
			this.ValBoxTemperatureIMU.Name = "ValBoxTemperatureIMU";
			this.ValBoxTemperatureIMU.Size = new System.Drawing.Size(100, 20);
			this.ValBoxTemperatureIMU.TabIndex = 40;
			// 
			// ValBoxLaserPower
			// 
			this.ValBoxLaserPower.Location = new System.Drawing.Point(162, 231);
			this.ValBoxLaserPower.Name = "ValBoxLaserPower";
			this.ValBoxLaserPower.Size = new System.Drawing.Size(100, 20);
			this.ValBoxLaserPower.TabIndex = 42;
			// 
			// LabelLaserPower
			// 
			this.LabelLaserPower.AutoSize = true;
			this.LabelLaserPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelLaserPower.Location = new System.Drawing.Point(52, 231);
			this.LabelLaserPower.Name = "LabelLaserPower";
			this.LabelLaserPower.Size = new System.Drawing.Size(97, 20);
			this.LabelLaserPower.TabIndex = 41;
			this.LabelLaserPower.Text = "Laser Power";
			// 
			// ValBoxSupplyVoltage
			// 
			this.ValBoxSupplyVoltage.Location = new System.Drawing.Point(162, 257);
			this.ValBoxSupplyVoltage.Name = "ValBoxSupplyVoltage";
			this.ValBoxSupplyVoltage.Size = new System.Drawing.Size(100, 20);
			this.ValBoxSupplyVoltage.TabIndex = 44;
			// 
			// LabelSupplyVoltage
			// 
			this.LabelSupplyVoltage.AutoSize = true;
			this.LabelSupplyVoltage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelSupplyVoltage.Location = new System.Drawing.Point(33, 257);
			this.LabelSupplyVoltage.Name = "LabelSupplyVoltage";
			this.LabelSupplyVoltage.Size = new System.Drawing.Size(116, 20);
			this.LabelSupplyVoltage.TabIndex = 43;
			this.LabelSupplyVoltage.Text = "Supply Voltage";
			// 
			// ValBoxAccelX
			// 
			this.ValBoxAccelX.Location = new System.Drawing.Point(401, 231);
			this.ValBoxAccelX.Name = "ValBoxAccelX";
			this.ValBoxAccelX.Size = new System.Drawing.Size(81, 20);
			this.ValBoxAccelX.TabIndex = 46;
			// 
			// LabelAcceleromenter
			// 
			this.LabelAcceleromenter.AutoSize = true;
			this.LabelAcceleromenter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelAcceleromenter.Location = new System.Drawing.Point(280, 231);
			this.LabelAcceleromenter.Name = "LabelAcceleromenter";
			this.LabelAcceleromenter.Size = new System.Drawing.Size(112, 20);
			this.LabelAcceleromenter.TabIndex = 45;
			this.LabelAcceleromenter.Text = "Accelerometer";
			// 
			// ValBoxAccelY
			// 
			this.ValBoxAccelY.Location = new System.Drawing.Point(488, 231);
			this.ValBoxAccelY.Name = "ValBoxAccelY";
			this.ValBoxAccelY.Size = new System.Drawing.Size(81, 20);
			this.ValBoxAccelY.TabIndex = 47;
			// 
			// ValBoxAccelZ
			// 
			this.ValBoxAccelZ.Location = new System.Drawing.Point(575, 231);
			this.ValBoxAccelZ.Name = "ValBoxAccelZ";
			this.ValBoxAccelZ.Size = new System.Drawing.Size(81, 20);
			this.ValBoxAccelZ.TabIndex = 48;
			// 
			// ValBoxGyroZ
			// 
			this.ValBoxGyroZ.Location = new System.Drawing.Point(575, 257);
			this.ValBoxGyroZ.Name = "ValBoxGyroZ";
			this.ValBoxGyroZ.Size = new System.Drawing.Size(81, 20);
			this.ValBoxGyroZ.TabIndex = 52;
			// 
			// ValBoxGyroY
			// 
			this.ValBoxGyroY.Location = new System.Drawing.Point(488, 257);
			this.ValBoxGyroY.Name = "ValBoxGyroY";
			this.ValBoxGyroY.Size = new System.Drawing.Size(81, 20);
			this.ValBoxGyroY.TabIndex = 51;
			// 
			// ValBoxGyroX
			// 
			this.ValBoxGyroX.Location = new System.Drawing.Point(401, 257);
			this.ValBoxGyroX.Name = "ValBoxGyroX";
			this.ValBoxGyroX.Size = new System.Drawing.Size(81, 20);
			this.ValBoxGyroX.TabIndex = 50;
			// 
			// LabelGyroscope
			// 
			this.LabelGyroscope.AutoSize = true;
			this.LabelGyroscope.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelGyroscope.Location = new System.Drawing.Point(280, 257);
			this.LabelGyroscope.Name = "LabelGyroscope";
			this.LabelGyroscope.Size = new System.Drawing.Size(86, 20);
			this.LabelGyroscope.TabIndex = 49;
			this.LabelGyroscope.Text = "Gyroscope";
			// 
			// ValBoxMagnZ
			// 
			this.ValBoxMagnZ.Location = new System.Drawing.Point(575, 283);
			this.ValBoxMagnZ.Name = "ValBoxMagnZ";
			this.ValBoxMagnZ.Size = new System.Drawing.Size(81, 20);
			this.ValBoxMagnZ.TabIndex = 56;
			// 
			// ValBoxMagnY
			// 
			this.ValBoxMagnY.Location = new System.Drawing.Point(488, 283);
			this.ValBoxMagnY.Name = "ValBoxMagnY";
			this.ValBoxMagnY.Size = new System.Drawing.Size(81, 20);
			this.ValBoxMagnY.TabIndex = 55;
			// 
			// ValBoxMagnX
			// 
			this.ValBoxMagnX.Location = new System.Drawing.Point(401, 283);
			this.ValBoxMagnX.Name = "ValBoxMagnX";
			this.ValBoxMagnX.Size = new System.Drawing.Size(81, 20);
			this.ValBoxMagnX.TabIndex = 54;
			// 
			// labelMagnetometer
			// 
			this.labelMagnetometer.AutoSize = true;
			this.labelMagnetometer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMagnetometer.Location = new System.Drawing.Point(280, 283);
			this.labelMagnetometer.Name = "labelMagnetometer";
			this.labelMagnetometer.Size = new System.Drawing.Size(113, 20);
			this.labelMagnetometer.TabIndex = 53;
			this.labelMagnetometer.Text = "Magnetometer";
			// 
			// ButtonSetScanRate
			// 
			this.ButtonSetScanRate.Location = new System.Drawing.Point(44, 340);
			this.ButtonSetScanRate.Name = "ButtonSetScanRate";
			this.ButtonSetScanRate.Size = new System.Drawing.Size(103, 23);
			this.ButtonSetScanRate.TabIndex = 57;
			this.ButtonSetScanRate.Text = "Set Scan Rate";
			this.ButtonSetScanRate.UseVisualStyleBackColor = true;
			this.ButtonSetScanRate.Click += new System.EventHandler(this.ButtonSetScanRate_Click);
			// 
			// ValBoxCalDistGain
			// 
			this.ValBoxCalDistGain.Location = new System.Drawing.Point(455, 382);
			this.ValBoxCalDistGain.Name = "ValBoxCalDistGain";
			this.ValBoxCalDistGain.Size = new System.Drawing.Size(100, 20);
			this.ValBoxCalDistGain.TabIndex = 59;
			this.ValBoxCalDistGain.Text = "0";
			// 
			// ButtonSetCalDistGain
			// 
			this.ButtonSetCalDistGain.Location = new System.Drawing.Point(321, 381);
			this.ButtonSetCalDistGain.Name = "ButtonSetCalDistGain";
			this.ButtonSetCalDistGain.Size = new System.Drawing.Size(111, 23);
			this.ButtonSetCalDistGain.TabIndex = 58;
			this.ButtonSetCalDistGain.Text = "Set Cal Dist Gain";
			this.ButtonSetCalDistGain.UseVisualStyleBackColor = true;
			this.ButtonSetCalDistGain.Click += new System.EventHandler(this.ButtonSetCalDistGain_Click);
			// 
			// ValBoxCalWidthGain
			// 
			this.ValBoxCalWidthGain.Location = new System.Drawing.Point(455, 411);
			this.ValBoxCalWidthGain.Name = "ValBoxCalWidthGain";
			this.ValBoxCalWidthGain.Size = new System.Drawing.Size(100, 20);
			this.ValBoxCalWidthGain.TabIndex = 61;
			this.ValBoxCalWidthGain.Text = "0";
			// 
			// ButtonSetCalWidthGain
			// 
			this.ButtonSetCalWidthGain.Location = new System.Drawing.Point(321, 410);
			this.ButtonSetCalWidthGain.Name = "ButtonSetCalWidthGain";
			this.ButtonSetCalWidthGain.Size = new System.Drawing.Size(111, 23);
			this.ButtonSetCalWidthGain.TabIndex = 60;
			this.ButtonSetCalWidthGain.Text = "Set Cal Width Gain";
			this.ButtonSetCalWidthGain.UseVisualStyleBackColor = true;
			this.ButtonSetCalWidthGain.Click += new System.EventHandler(this.ButtonSetCalWidthGain_Click);
			// 
			// ValBoxCalOffset
			// 
			this.ValBoxCalOffset.Location = new System.Drawing.Point(455, 440);
			this.ValBoxCalOffset.Name = "ValBoxCalOffset";
			this.ValBoxCalOffset.Size = new System.Drawing.Size(100, 20);
			this.ValBoxCalOffset.TabIndex = 63;
			this.ValBoxCalOffset.Text = "0";
			// 
			// ButtonSetCalOffset
			// 
			this.ButtonSetCalOffset.Location = new System.Drawing.Point(321, 439);
			this.ButtonSetCalOffset.Name = "ButtonSetCalOffset";
			this.ButtonSetCalOffset.Size = new System.Drawing.Size(111, 23);
			this.ButtonSetCalOffset.TabIndex = 62;
			this.ButtonSetCalOffset.Text = "Set Cal Offset";
			this.ButtonSetCalOffset.UseVisualStyleBackColor = true;
			this.ButtonSetCalOffset.Click += new System.EventHandler(this.ButtonSetCalOffset_Click);
			// 
			// ButtonSaveParams
			// 
			this.ButtonSaveParams.Location = new System.Drawing.Point(321, 468);
			this.ButtonSaveParams.Name = "ButtonSaveParams";
			this.ButtonSaveParams.Size = new System.Drawing.Size(111, 23);
			this.ButtonSaveParams.TabIndex = 64;
			this.ButtonSaveParams.Text = "Save Params";
			this.ButtonSaveParams.UseVisualStyleBackColor = true;
			this.ButtonSaveParams.Click += new System.EventHandler(this.ButtonSaveParams_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(285, 500);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(395, 20);
			this.label1.TabIndex = 65;
			this.label1.Text = "NavRanger 1.0  ©2013 Example Devices Ltd";
			// 
			// TextFileName
			// 
			this.TextFileName.AutoSize = true;
			this.TextFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TextFileName.Location = new System.Drawing.Point(160, 301);
			this.TextFileName.Name = "TextFileName";
			this.TextFileName.Size = new System.Drawing.Size(0, 15);
			this.TextFileName.TabIndex = 66;
			// 
			// NavControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 522);
			this.Controls.Add(this.TextFileName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ButtonSaveParams);
			this.Controls.Add(this.ValBoxCalOffset);
			this.Controls.Add(this.ButtonSetCalOffset);
			this.Controls.Add(this.ValBoxCalWidthGain);
			this.Controls.Add(this.ButtonSetCalWidthGain);
			this.Controls.Add(this.ValBoxCalDistGain);
			this.Controls.Add(this.ButtonSetCalDistGain);
			this.Controls.Add(this.ButtonSetScanRate);
			this.Controls.Add(this.ValBoxMagnZ);
			this.Controls.Add(this.ValBoxMagnY);
			this.Controls.Add(this.ValBoxMagnX);
			this.Controls.Add(this.labelMagnetometer);
			this.Controls.Add(this.ValBoxGyroZ);
			this.Controls.Add(this.ValBoxGyroY);
			this.Controls.Add(this.ValBoxGyroX);
			this.Controls.Add(this.LabelGyroscope);
			this.Controls.Add(this.ValBoxAccelZ);
			this.Controls.Add(this.ValBoxAccelY);
			this.Controls.Add(this.ValBoxAccelX);
			this.Controls.Add(this.LabelAcceleromenter);
			this.Controls.Add(this.ValBoxSupplyVoltage);
			this.Controls.Add(this.LabelSupplyVoltage);
			this.Controls.Add(this.ValBoxLaserPower);
			this.Controls.Add(this.LabelLaserPower);
			this.Controls.Add(this.ValBoxTemperatureIMU);
			this.Controls.Add(this.BarCycleTime);
			this.Controls.Add(this.ValBoxCycleTime);
			this.Controls.Add(this.LabelCycleTime);
			this.Controls.Add(this.BarTemperature);
			this.Controls.Add(this.ValBoxTemperature);
			this.Controls.Add(this.BarCurRotTime);
			this.Controls.Add(this.ValBoxRotTime);
			this.Controls.Add(this.BarWidth);
			this.Controls.Add(this.ValBoxWidth);
			this.Controls.Add(this.BarCurDistance);
			this.Controls.Add(this.ValBoxCurDistance);
			this.Controls.Add(this.ValBoxAPDVoltage);
			this.Controls.Add(this.ButtonSetAPDVoltage);
			this.Controls.Add(this.ValBoxThreshold);
			this.Controls.Add(this.ButtonSetThreshold);
			this.Controls.Add(this.ValBoxCloseGain);
			this.Controls.Add(this.ButtonSetCloseGain);
			this.Controls.Add(this.ValBoxFarGain);
			this.Controls.Add(this.ButtonSetFarGain);
			this.Controls.Add(this.BarStdDev);
			this.Controls.Add(this.ValBoxStdDev);
			this.Controls.Add(this.ButtonSaveFile);
			this.Controls.Add(this.LabelLaserState);
			this.Controls.Add(this.LabelTemperature);
			this.Controls.Add(this.LabelRotationTime);
			this.Controls.Add(this.ButtonRestoreParams);
			this.Controls.Add(this.BarFilteredDistance);
			this.Controls.Add(this.ValBoxFilteredDistance);
			this.Controls.Add(this.LabelWidth);
			this.Controls.Add(this.LabelCurentDistance);
			this.Controls.Add(this.LabelStandardDev);
			this.Controls.Add(this.LabelFilteredDistance);
			this.Controls.Add(this.ButtonLaserState);
			this.MaximumSize = new System.Drawing.Size(700, 560);
			this.MinimumSize = new System.Drawing.Size(700, 560);
			this.Name = "NavControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Toggles from the state read at the moment of the click. The caption is not changed here;
		/// SetButtons updates it on a later tick.
		/// </summary>
		private unsafe void LaserStateControl_Click(object sender, System.EventArgs e)
		{
			if (DriveIOC.NavDrive_IsLaserOn(mNavDriveIO))			// laser on
			{
				DriveIOC.NavDrive_LaserOff(mNavDriveIO);					// need to call this for laser to turn off
			}
			else													// laser off
			{
				DriveIOC.NavDrive_LaserOn(mNavDriveIO);					// need to call this for laser to turn on
			}
		}

		/// <summary>
		/// Each call queries the device separately, so the fields and the captions do not share a
		/// single snapshot of its state.
		/// </summary>
		private void ControlTimer_Tick(object sender, System.EventArgs e)
		{
			UpdateFields();
			SetButtons();

		}

		protected unsafe void UpdateFields()
		{
			// note installer messed ugrequired flo pt formatting options so must be set manually!
			CultureInfo ci = new CultureInfo("en-US", false);
			// The fixed en-US format gives a "." decimal separator whatever the machine's culture.
			// The "F2" format string on its own already fixes two decimals.
			NumberFormatInfo nfi = ci.NumberFormat;
			nfi.NumberDecimalDigits = 2;

			// set the clipping extent of the progress bar
			BarFilteredDistance.Maximum = *mMaxDistPtr;
			BarCurDistance.Maximum = *mMaxDistPtr;
			BarWidth.Maximum = *mMaxWidthPtr;                  // obsolete with version 3 processing

			// A value strictly below the bar maximum is truncated into the bar, and its box turns
			// beige. An equal or larger value pins the bar at the maximum and turns the box
			// tomato. With a maximum of 1000, a reading of 999.87 gives bar 999 on beige, while
			// 1000.00 gives bar 1000 on tomato.
			double temp = DriveIOC.NavDrive_GetDistAvg(mNavDriveIO);
			ValBoxFilteredDistance.Text = temp.ToString("F2", nfi);
			if (temp < BarFilteredDistance.Maximum) ValBoxFilteredDistance.BackColor = Color.Beige;		// within limits
			else ValBoxFilteredDistance.BackColor = Color.Tomato;											// outside limits
			if (temp < BarFilteredDistance.Maximum) BarFilteredDistance.Value = (int)temp;
			else BarFilteredDistance.Value = BarFilteredDistance.Maximum;	// saturate limit

			// This bar keeps the ProgressBar default maximum of 100, so any reading of 100.00 or
			// more saturates the bar and colours the box tomato.
			temp = DriveIOC.NavDrive_GetDistStDev(mNavDriveIO);
			ValBoxStdDev.Text = temp.ToString("F2", nfi);
			if (temp < BarStdDev.Maximum) ValBoxStdDev.BackColor = Color.Beige;							// within limits
			else ValBoxStdDev.BackColor = Color.Tomato;													// outside limits
			if (temp < BarStdDev.Maximum) BarStdDev.Value = (int)temp;
			else BarStdDev.Value = BarStdDev.Maximum;						// saturate limit

			temp = DriveIOC.NavDrive_GetDist(mNavDriveIO);
			ValBoxCurDistance.Text = temp.ToString("F2", nfi);
			if (temp < BarCurDistance.Maximum) ValBoxCurDistance.BackColor = Color.Beige;					// within limits
			else ValBoxCurDistance.BackColor = Color.Tomato;												// outside limits
			if (temp < BarCurDistance.Maximum) BarCurDistance.Value = (int)temp;
			else BarCurDistance.Value = BarCurDistance.Maximum;				// saturate limit

			// Width is an integer reading, shown without decimal formatting.
			Int32 temp2 = DriveIOC.NavDrive_GetWidth(mNavDriveIO);
			ValBoxWidth.Text = Convert.ToString(temp2);
			if (temp2 < BarWidth.Maximum) ValBoxWidth.BackColor = Color.Beige;								// within limits
			else ValBoxWidth.BackColor = Color.Tomato;														// outside limits
			if (temp2 < BarWidth.Maximum) BarWidth.Value = temp2;
			else BarWidth.Value = BarWidth.Maximum;					// saturate limit

			// Cycle time saturates its bar at 2000, but its box gets no colour change.
			temp2 = DriveIOC.NavDrive_GetCycleTime(mNavDriveIO);
			ValBoxCycleTime.Text = Convert.ToString(temp2);
			if (temp2 < BarCycleTime.Maximum) BarCycleTime.Value = temp2;
			else BarCycleTime.Value = BarCycleTime.Maximum;				// saturate limit

			temp = DriveIOC.NavDrive_GetTemp(mNavDriveIO);
			ValBoxTemperature.Text = temp.ToString("F2", nfi);
			// Only the temperature bar handles the lower end, using the default minimum of 0. For
			// example, -4.6 shows 0, 36.9 shows 36, and 180 or more pins the bar at 180.
			if (temp < BarTemperature.Minimum) BarTemperature.Value = BarTemperature.Minimum;	// below range
			else if (temp < BarTemperature.Maximum) BarTemperature.Value = (int)temp;
			else BarTemperature.Value = BarTemperature.Maximum;			// saturate limit

			// The IMU temperature, laser power and supply voltage are shown as text only, with no
			// bar or range colouring.
			temp = DriveIOC.NavDrive_GetTempIMU(mNavDriveIO);
			ValBoxTemperatureIMU.Text = temp.ToString("F2", nfi);

			temp2 = DriveIOC.NavDrive_GetLaserPower(mNavDriveIO);
			ValBoxLaserPower.Text = Convert.ToString(temp2);

			temp = DriveIOC.NavDrive_GetSupplyVoltage(mNavDriveIO);
			ValBoxSupplyVoltage.Text = temp.ToString("F2", nfi);

			temp2 = DriveIOC.NavDrive_GetRotPeriod(mNavDriveIO);
			if (!ValBoxRotTime.Modified) ValBoxRotTime.Text = Convert.ToString(temp2);
			// Rotation period saturates at 10000. The box also receives this reading every tick,
			// unless the operator has typed a value that Set Scan Rate has not sent yet.
			if (temp2 < BarCurRotTime.Maximum) BarCurRotTime.Value = temp2;
			else BarCurRotTime.Value = BarCurRotTime.Maximum;			// saturate limit

			// Accelerometer, gyroscope and magnetometer axes are shown as the integers returned,
			// with no scaling here.
			temp2 = DriveIOC.NavDrive_GetAccelerometerX(mNavDriveIO);
			ValBoxAccelX.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetAccelerometerY(mNavDriveIO);
			ValBoxAccelY.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetAccelerometerZ(mNavDriveIO);
			ValBoxAccelZ.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetGyroscopeX(mNavDriveIO);
			ValBoxGyroX.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetGyroscopeY(mNavDriveIO);
			ValBoxGyroY.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetGyroscopeZ(mNavDriveIO);
			ValBoxGyroZ.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetMagnetometerX(mNavDriveIO);
			ValBoxMagnX.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetMagnetometerY(mNavDriveIO);
			ValBoxMagnY.Text = Convert.ToString(temp2);

			temp2 = DriveIOC.NavDrive_GetMagnetometerZ(mNavDriveIO);
			ValBoxMagnZ.Text = Convert.ToString(temp2);

			// While the device reports valid parameter data, these boxes are refreshed on every
			// tick, except a box the operator has typed into and not yet sent with its Set button.
			if (DriveIOC.NavDrive_IsParamDataValid(mNavDriveIO))
			{
				// These parameters are read straight from the drive object's memory as consecutive
				// UInt16 words at indices 1 to 7, which is byte offsets 2 to 15, and widened to
				// Int32. Word 0 is never read. For example, index 3 covers bytes 6 and 7 and feeds
				// the threshold box. The mapping depends entirely on the field layout of
				// CNavDriveIO.
				temp2 = *((UInt16*)mNavDriveIO + 1);
				if (!ValBoxFarGain.Modified) ValBoxFarGain.Text = Convert.ToString(temp2);

				temp2 = *((UInt16*)mNavDriveIO + 2);
				if (!ValBoxCloseGain.Modified) ValBoxCloseGain.Text = Convert.ToString(temp2);

				temp2 = *((UInt16*)mNavDriveIO + 3);
				if (!ValBoxThreshold.Modified) ValBoxThreshold.Text = Convert.ToString(temp2);

				temp2 = *((UInt16*)mNavDriveIO + 4);
				if (!ValBoxAPDVoltage.Modified) ValBoxAPDVoltage.Text = Convert.ToString(temp2);

				temp2 = *((UInt16*)mNavDriveIO + 5);
				if (!ValBoxCalDistGain.Modified) ValBoxCalDistGain.Text = Convert.ToString(temp2);

				temp2 = *((UInt16*)mNavDriveIO + 6);
				if (!ValBoxCalWidthGain.Modified) ValBoxCalWidthGain.Text = Convert.ToString(temp2);

				temp2 = *((UInt16*)mNavDriveIO + 7);
				if (!ValBoxCalOffset.Modified) ValBoxCalOffset.Text = Convert.ToString(temp2);
			}

		}

		/// <summary>
		/// The close gain, threshold, APD voltage, scan rate and three calibration handlers follow
		/// the same pattern. Each passes the parsed box value straight to the device with no range
		/// check of its own.
		/// </summary>
		private unsafe void ButtonSetFarGain_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_UpdateFarGain(mNavDriveIO, ConvStringToInt32(ValBoxFarGain));
		}

		private unsafe void ButtonSetCloseGain_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_UpdateCloseGain(mNavDriveIO, ConvStringToInt32(ValBoxCloseGain));
		}

		private unsafe void ButtonSetThreshold_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_UpdateThreshold(mNavDriveIO, ConvStringToInt32(ValBoxThreshold));
		}

		private unsafe void ButtonSetAPDVoltage_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_UpdateAPDVoltage(mNavDriveIO, ConvStringToInt32(ValBoxAPDVoltage));
		}

		private unsafe void ButtonSetScanRate_Click(object sender, System.EventArgs e)
		{
			// The scan rate is taken from the rotation-time box, which UpdateFields leaves alone
			// while the operator's typed value is unsent, so the typed value is what gets sent.
			DriveIOC.NavDrive_UpdateScanRate(mNavDriveIO, ConvStringToInt32(ValBoxRotTime));
		}

		/// <summary>
		/// Restore sends no value, so it leaves every box's Modified flag as it is. A typed, unsent
		/// value therefore stays on screen after a restore, while untouched boxes show whatever the
		/// device reports next.
		/// </summary>
		private unsafe void ButtonRestoreParams_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_RestoreParams(mNavDriveIO);
		}

		private unsafe void ButtonSetCalDistGain_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_UpdateCalDistGain(mNavDriveIO, ConvStringToInt32(ValBoxCalDistGain));
		}

		private unsafe void ButtonSetCalWidthGain_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_UpdateCalWidthGain(mNavDriveIO, ConvStringToInt32(ValBoxCalWidthGain));
		}

		private unsafe void ButtonSetCalOffset_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_UpdateCalOffset(mNavDriveIO, ConvStringToInt32(ValBoxCalOffset));
		}

		/// <summary>
		/// Like restore, saving sends no values and leaves any unsent typed values in their boxes.
		/// </summary>
		private unsafe void ButtonSaveParams_Click(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_SaveParams(mNavDriveIO);
		}

		private unsafe void ButtonSaveFile_Click(object sender, System.EventArgs e)
		{
			// The caption follows on the next tick, from the state the device reports.
			if (DriveIOC.NavDrive_IsWritingFile(mNavDriveIO))
			{
				DriveIOC.NavDrive_StopFileWrite(mNavDriveIO);
			}
			else
			{
				// a new file in the working directory, named from the date and time
				string temp = "NavRanger_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
				// The name is passed to the device first and only then displayed. It stays on
				// screen after the write stops, until the next start replaces it. The zero-padded
				// timestamp makes the names sort in time order, and two starts within the same
				// second produce the same name.
				DriveIOC.NavDrive_StartFileWrite(mNavDriveIO, temp);
				TextFileName.Text = temp;
			}
		}

		/// <summary>
		/// Captions follow the state the device reports, and are only rewritten when it changes.
		/// </summary>
		protected unsafe void SetButtons()
		{
			bool temp = DriveIOC.NavDrive_IsLaserOn(mNavDriveIO);
			if (temp != mPrevLaserOnState)
			{
				if (temp) ButtonLaserState.Text = "Laser Is On";
				else ButtonLaserState.Text = "Laser Is Off";
				mPrevLaserOnState = temp;
			}

			temp = DriveIOC.NavDrive_IsWritingFile(mNavDriveIO);
			if (temp != mPrevWritingState)
			{
				if (temp) ButtonSaveFile.Text = "Stop File Write";
				else ButtonSaveFile.Text = "Start File Write";
				mPrevWritingState = temp;
			}
		}

		/// <summary>
		/// The box's whole number; any other text gives 0. Once its value is taken, the box follows
		/// the device again on the next tick.
		/// </summary>
		protected Int32 ConvStringToInt32(TextBox theBox)
		{
			Int32 temp;
			// Uses TryParse with the default integer style, so surrounding spaces and a leading
			// sign are accepted. For example, " 42 " gives 42 and "-7" gives -7, while "4.5", an
			// empty box or "3000000000" (beyond Int32) all give 0.
			if (!Int32.TryParse(theBox.Text, out temp)) temp = 0;
			// The flag is cleared before the caller sends the value, which releases the box back
			// to UpdateFields on the next tick.
			theBox.Modified = false;
			return temp;
		}

	}
}
