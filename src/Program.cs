using System;
using System.Windows.Forms;

namespace NavRangerClient
{
	static class Program
	{
		/// <summary>
		/// Opens the device and joins both windows to it. The two shared limits are locals of Main,
		/// so they live for the whole run; the device is closed once NavView has closed.
		/// </summary>
		[STAThread]
		static unsafe void Main()
		{
			CNavDriveIO *navDriveIO = DriveIOC.NavDrive_Open();
			Int32 plotMaxDist = 0;
			Int32 plotMaxWidth = 0;

			Application.EnableVisualStyles();
			NavView view = new NavView();
			NavControl control = new NavControl();

			view.SetNavdriveIO(navDriveIO);
			view.SetMaxDistPtr(&plotMaxDist);
			view.SetMaxWidthPtr(&plotMaxWidth);
			control.SetNavdriveIO(navDriveIO);
			control.SetMaxDistPtr(&plotMaxDist);
			control.SetMaxWidthPtr(&plotMaxWidth);

			control.Show();
			Application.Run(view);

			// the control window reads the device on its timer, so it goes before the device is closed
			control.Dispose();
			DriveIOC.NavDrive_Close(navDriveIO);
		}
	}
}
