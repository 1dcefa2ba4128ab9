/*
 * Each test hands a step delegate to Run, which starts the program's own Main and calls the steps
 * once the control window shows a non-zero distance, then closes the view. Steps reach private
 * fields of the forms by name and fire the control timer through Tick instead of waiting for it.
 * They check results on the device itself, through DriveIOC calls or 16-bit words of its block, so
 * every test opens and closes the device anew.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static NavRangerClient.Tests.Running;

namespace NavRangerClient.Tests
{
	public unsafe class NavTests
	{
		[Fact]
		public void StartShowsBothWindowsLiveAndClosingTheViewEndsTheRun()
		{
			// Kept outside the steps so it can be checked after Main has disposed the control
			// window.
			NavControl shown = null;
			Run((view, control) =>
			{
				Assert.True(view.Visible && control.Visible);
				double dist = double.Parse(Get<TextBox>(control, "ValBoxCurDistance").Text, CultureInfo.InvariantCulture);
				Assert.InRange(dist, 30, 100);
				shown = control;
			});
			Assert.True(shown.IsDisposed);
		}

		[Fact]
		public void TickShowsReadingsAndFlagsOneOverItsLimit()
		{
			Run((view, control) =>
			{
				TextBox box = Get<TextBox>(control, "ValBoxCurDistance");
				ProgressBar bar = Get<ProgressBar>(control, "BarCurDistance");
				// Fires the timer handler at once, so the boxes are current without waiting on the
				// form's timer.
				Tick(control);
				Assert.Equal(DriveIOC.NavDrive_GetDist(IO(control)).ToString("F2", CultureInfo.InvariantCulture), box.Text);
				Assert.Equal("1000", Get<TextBox>(control, "ValBoxRotTime").Text);
				Assert.Equal(Color.Beige, box.BackColor);

				// The view writes this through the limit it shares with the control window, so on
				// the next tick a distance above 10 turns the box Tomato and the bar clamps to
				// Maximum 10, Value 10.
				Get<TextBox>(view, "ValBoxMaxDistance").Text = "10";
				Tick(control);
				Assert.Equal(Color.Tomato, box.BackColor);
				Assert.Equal(10, bar.Maximum);
				Assert.Equal(10, bar.Value);
			});
		}

		[Fact]
		public void PlotLimitsTakeWholeNumbersAboveZeroOnly()
		{
			Run((view, control) =>
			{
				TextBox box = Get<TextBox>(view, "ValBoxMaxDistance");
				// Points at the same int as Main's plotMaxDist, which starts at 120.
				int *limit = (int*)Ptr(view, "mPlotDistPtr");
				Assert.Equal(120, *limit);
				box.Text = "250";
				Assert.Equal(250, *limit);
				// "25x" is not a whole number and "0" is not above zero, so both leave 250 in
				// place.
				box.Text = "25x";
				Assert.Equal(250, *limit);
				box.Text = "0";
				Assert.Equal(250, *limit);
				Get<TextBox>(view, "ValBoxMaxWidth").Text = "77";
				Assert.Equal(77, *(int*)Ptr(view, "mPlotWidthPtr"));
			});
		}

		[Fact]
		public void PaintDrawsTheRevolutionAboutTheClientAreaCentre()
		{
			Run((view, control) =>
			{
				CNavDriveIO *io = IO(view);
				// A rotation period of 10 and a short wait give the driver a revolution to draw.
				DriveIOC.NavDrive_UpdateScanRate(io, 10);
				Thread.Sleep(30);
				DriveIOC.NavDrive_ProcessIsocEvents(io);
				// Centre is 600/2 = 300 and 401/2 = 200 by integer division, and the scale is 200.
				view.ClientSize = new Size(600, 401);
				Assert.Equal(new double[] { 300, 200, 200 }, new double[] { Get<int>(view, "mGraphicXCenter"), Get<int>(view, "mGraphicYCenter"), Get<double>(view, "mPlotScale") });

				Bitmap bitmap = new Bitmap(600, 401);
				using (Graphics graphics = Graphics.FromImage(bitmap))
					typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new PaintEventArgs(graphics, view.ClientRectangle) });
				// max distance 120 and max width 400 map to 200 pixels; sample n/4 is straight up
				Color dist = Get<Pen>(view, "mDistDrawingPen").Color;
				// A sample-0 distance of 60 should land at x = 300 + 60 / 120 * 200 = 400.
				Assert.True(Drawn(bitmap, 300 + DriveIOC.NavDrive_GetScanDist(io, 0) / 120 * 200, 200, dist));
				// Screen y grows downward, so a sample pointing up sits above the centre.
				Assert.True(Drawn(bitmap, 300, 200 - DriveIOC.NavDrive_GetScanDist(io, DriveIOC.NavDrive_GetScanSize(io) / 4) / 120 * 200, dist));
				// Dividing by 400.0 keeps the ratio fractional; an integer width over 400 would
				// truncate to 0.
				Assert.True(Drawn(bitmap, 300 + DriveIOC.NavDrive_GetScanWidth(io, 0) / 400.0 * 200, 200, Get<Pen>(view, "mWidthDrawingPen").Color));
			});
		}

		/// <summary>
		/// Looks at the 3×3 pixels around the rounded point, allowing one pixel of rounding;
		/// colours are compared by ARGB, since Color equality also compares names.
		/// </summary>
		static bool Drawn(Bitmap theBitmap, double theX, double theY, Color theColor)
		{
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++)
					if (theBitmap.GetPixel((int)Math.Round(theX) + dx, (int)Math.Round(theY) + dy).ToArgb() == theColor.ToArgb()) return true;
			return false;
		}

		[Fact]
		public void LaserButtonTogglesTheLaserAndItsCaptionFollows()
		{
			Run((view, control) =>
			{
				Button button = Get<Button>(control, "ButtonLaserState");
				button.PerformClick();
				Tick(control);
				Assert.False(DriveIOC.NavDrive_IsLaserOn(IO(control)));
				Assert.Equal("Laser Is Off", button.Text);
				button.PerformClick();
				Tick(control);
				Assert.True(DriveIOC.NavDrive_IsLaserOn(IO(control)));
				Assert.Equal("Laser Is On", button.Text);
			});
		}

		[Theory]
		[InlineData("ValBoxFarGain", "ButtonSetFarGain", 1)]
		[InlineData("ValBoxCloseGain", "ButtonSetCloseGain", 2)]
		[InlineData("ValBoxThreshold", "ButtonSetThreshold", 3)]
		[InlineData("ValBoxAPDVoltage", "ButtonSetAPDVoltage", 4)]
		[InlineData("ValBoxCalDistGain", "ButtonSetCalDistGain", 5)]
		[InlineData("ValBoxCalWidthGain", "ButtonSetCalWidthGain", 6)]
		[InlineData("ValBoxCalOffset", "ButtonSetCalOffset", 7)]
		public void SetButtonSendsTheEditedBoxToItsWord(string theBox, string theButton, int theWord)
		{
			Run((view, control) =>
			{
				TextBox box = Get<TextBox>(control, theBox);
				box.Text = "321";
				// Marked as edited, so the tick leaves the box text alone.
				box.Modified = true;
				Tick(control);
				Assert.Equal("321", box.Text);
				Click(control, theButton);
				Assert.Equal(321, Word(control, theWord));
				// Dropping the unsaved 321 on the device shows in the box after the next tick.
				DriveIOC.NavDrive_RestoreParams(IO(control));
				Tick(control);
				Assert.Equal(Convert.ToString(Word(control, theWord)), box.Text);
				Assert.NotEqual("321", box.Text);
				// "12.5" is not a whole number, and the word is then expected to read 0.
				box.Text = "12.5";
				Click(control, theButton);
				Assert.Equal(0, Word(control, theWord));
			});
		}

		[Fact]
		public void SetScanRateSendsTheEditedRotationTime()
		{
			Run((view, control) =>
			{
				TextBox box = Get<TextBox>(control, "ValBoxRotTime");
				box.Text = "500";
				box.Modified = true;
				Tick(control);
				Assert.Equal("500", box.Text);
				Click(control, "ButtonSetScanRate");
				Assert.Equal(500, DriveIOC.NavDrive_GetRotPeriod(IO(control)));
				// A change made on the device appears in the box after a tick.
				DriveIOC.NavDrive_UpdateScanRate(IO(control), 700);
				Tick(control);
				Assert.Equal("700", box.Text);
			});
		}

		[Fact]
		public void RestoreBringsBackTheSavedParameters()
		{
			Run((view, control) =>
			{
				TextBox box = Get<TextBox>(control, "ValBoxFarGain");
				box.Text = "321";
				// Save after 321, set 5, then restore: word 1 returns to 321.
				Click(control, "ButtonSetFarGain");
				Click(control, "ButtonSaveParams");
				box.Text = "5";
				Click(control, "ButtonSetFarGain");
				Assert.Equal(5, Word(control, 1));
				Click(control, "ButtonRestoreParams");
				Assert.Equal(321, Word(control, 1));
				Tick(control);
				Assert.Equal("321", box.Text);
			});
		}

		[Fact]
		public void FileWriteRecordsSamplesUntilTheSecondClick()
		{
			string before = Environment.CurrentDirectory;
			// A fresh temporary directory becomes the process-wide current directory, so the
			// recording file lands there; it is put back in finally.
			Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			try
			{
				Run((view, control) =>
				{
					Button button = Get<Button>(control, "ButtonSaveFile");
					button.PerformClick();
					Tick(control);
					// File.Exists resolves this name against the current directory set above.
					string name = Get<Label>(control, "TextFileName").Text;
					Assert.True(File.Exists(name));
					Assert.Equal("Stop File Write", button.Text);
					// Waits and processes events so samples reach the file before the stop.
					Thread.Sleep(50);
					DriveIOC.NavDrive_ProcessIsocEvents(IO(control));
					button.PerformClick();
					Tick(control);
					Assert.Equal("Start File Write", button.Text);
					string[] lines = File.ReadAllLines(name);
					Assert.NotEmpty(lines);
					Assert.Equal(3, lines[0].Split(' ').Length);
				});
			}
			finally
			{
				Environment.CurrentDirectory = before;
			}
		}
	}
}
