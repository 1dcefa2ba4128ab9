namespace NavRangerClient
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
		
	/// <summary>
	/// Summary description for NavView.
	/// </summary>
	public partial class NavView : System.Windows.Forms.Form
	{				
		/// <summary>
		/// Raw pointers shared with the device side; this form must not outlive them.
		/// </summary>
		protected unsafe CNavDriveIO* mNavDriveIO;

		protected int mGraphicXCenter, mGraphicYCenter;
		protected double mPlotScale;
		protected unsafe int* mPlotDistPtr;
		protected unsafe int* mPlotWidthPtr;

		protected System.Drawing.Pen mDistDrawingPen;
		protected System.Drawing.Pen mWidthDrawingPen;

		public NavView()
		{
			InitializeComponent();

			mDistDrawingPen = new System.Drawing.Pen(System.Drawing.Color.Blue, 2);
			mWidthDrawingPen = new System.Drawing.Pen(System.Drawing.Color.Red, 1);
			UpdatePlotRegion ();
		}

		public unsafe void SetNavdriveIO (CNavDriveIO* theMainIO) { mNavDriveIO = theMainIO; }
		/// <summary>
		/// Setting a pointer applies the box value at once, so the shared limit is written before
		/// any text change occurs.
		/// </summary>
		public unsafe void SetMaxDistPtr (int* theDistPtr) { mPlotDistPtr = theDistPtr; SetPlotMaxDistance(); }
		public unsafe void SetMaxWidthPtr (int* theWidthPtr) { mPlotWidthPtr = theWidthPtr; SetPlotMaxWidth(); }
		
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					if (components != null) 
					{
						components.Dispose();
					}
					if (mDistDrawingPen != null) mDistDrawingPen.Dispose();
					if (mWidthDrawingPen != null) mWidthDrawingPen.Dispose();
				}
				finally
				{
					base.Dispose( true );
				}
				// Returning here keeps base.Dispose from running a second time.
				return;
			}
			base.Dispose( disposing );
		}

		// Auxiliary Routines
		protected void UpdatePlotRegion ()
		{
			// The centre of the client area, where the plot is drawn.
			mGraphicXCenter = ClientSize.Width / 2;
			mGraphicYCenter = ClientSize.Height / 2;

			// Half the smaller side, so a unit extent maps to that many pixels and a reading at
			// the max distance stays inside the client area in every direction. The division is
			// an integer one, so a 600x401 client area gives 200.0, not 200.5.
			if (ClientSize.Width < ClientSize.Height) 
				mPlotScale = ClientSize.Width / 2;
			else
				mPlotScale = ClientSize.Height / 2;
		}

		/// <summary>
		/// A point at the given extent (1 is the max) and angle, counter-clockwise from +x with y up,
		/// about the plot centre.
		/// </summary>
		protected PointF PlotPoint (double theExtent, double theAngle)
		{
			return new PointF ((float)(mGraphicXCenter + theExtent * mPlotScale * Math.Cos (theAngle)),
				(float)(mGraphicYCenter - theExtent * mPlotScale * Math.Sin (theAngle)));
		}

		/// <summary>
		/// A whole number above zero becomes the shared limit; any other text leaves it as it was.
		/// </summary>
		protected unsafe void SetPlotMaxDistance ()
		{
			int temp;
			if (int.TryParse (ValBoxMaxDistance.Text, out temp) && temp > 0) *mPlotDistPtr = temp;
		}

		protected unsafe void SetPlotMaxWidth ()
		{
			int temp;
			if (int.TryParse (ValBoxMaxWidth.Text, out temp) && temp > 0) *mPlotWidthPtr = temp;
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.Timer IsocEvents;
		private System.Windows.Forms.Label LabelMaxWidth;
		private System.Windows.Forms.TextBox ValBoxMaxWidth;
		private System.Windows.Forms.Label LabelMaxDist;
		private System.Windows.Forms.TextBox ValBoxMaxDistance;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.IsocEvents = new System.Windows.Forms.Timer(this.components);
			this.LabelMaxWidth = new System.Windows.Forms.Label();
			this.ValBoxMaxWidth = new System.Windows.Forms.TextBox();
			this.LabelMaxDist = new System.Windows.Forms.Label();
			this.ValBoxMaxDistance = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// IsocEvents
			// 
			this.IsocEvents.Enabled = true;
			this.IsocEvents.Interval = 10;
			this.IsocEvents.Tick += new System.EventHandler(this.IsocEvents_Tick);
			// 
			// LabelMaxWidth
			// 
			this.LabelMaxWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.LabelMaxWidth.AutoSize = true;
			this.LabelMaxWidth.Location = new System.Drawing.Point(23, 533);
			this.LabelMaxWidth.Name = "LabelMaxWidth";
			this.LabelMaxWidth.Size = new System.Drawing.Size(58, 13);
			this.LabelMaxWidth.TabIndex = 40;
			this.LabelMaxWidth.Text = "Max Width";
			// 
			// ValBoxMaxWidth
			// 
			this.ValBoxMaxWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ValBoxMaxWidth.Location = new System.Drawing.Point(101, 530);
			this.ValBoxMaxWidth.Name = "ValBoxMaxWidth";
			this.ValBoxMaxWidth.Size = new System.Drawing.Size(100, 20);
			this.ValBoxMaxWidth.TabIndex = 39;
			this.ValBoxMaxWidth.Text = "400";
			this.ValBoxMaxWidth.TextChanged += new System.EventHandler(this.ValBoxMaxWidth_TextChanged);
			// 
			// LabelMaxDist
			// 
			this.LabelMaxDist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.LabelMaxDist.AutoSize = true;
			this.LabelMaxDist.Location = new System.Drawing.Point(254, 533);
			this.LabelMaxDist.Name = "LabelMaxDist";
			this.LabelMaxDist.Size = new System.Drawing.Size(72, 13);
			this.LabelMaxDist.TabIndex = 38;
			this.LabelMaxDist.Text = "Max Distance";
			// 
			// ValBoxMaxDistance
			// 
			this.ValBoxMaxDistance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ValBoxMaxDistance.Location = new System.Drawing.Point(332, 530);
			this.ValBoxMaxDistance.Name = "ValBoxMaxDistance";
			this.ValBoxMaxDistance.Size = new System.Drawing.Size(100, 20);
			this.ValBoxMaxDistance.TabIndex = 37;
			this.ValBoxMaxDistance.Text = "120";
			this.ValBoxMaxDistance.TextChanged += new System.EventHandler(this.ValBoxMaxDistance_TextChanged);
			// 
			// NavView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.LabelMaxWidth);
			this.Controls.Add(this.ValBoxMaxWidth);
			this.Controls.Add(this.LabelMaxDist);
			this.Controls.Add(this.ValBoxMaxDistance);
			this.Name = "NavView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "NavView";
			this.SizeChanged += new System.EventHandler(this.NavView_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.NavView_Paint);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void NavView_SizeChanged(object sender, System.EventArgs e)
		{
			UpdatePlotRegion ();
		}

		/// <summary>
		/// The last revolution as two closed traces: distance over the max distance and width over
		/// the max width, sample i of n at 2*pi*i/n.
		/// </summary>
		private unsafe void NavView_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int n = DriveIOC.NavDrive_GetScanSize(mNavDriveIO);
			PointF[] distPoints = new PointF[n];
			PointF[] widthPoints = new PointF[n];
			for (int i = 0; i < n; i++)
			{
				double angle = 2.0 * Math.PI * i / n;
				distPoints[i] = PlotPoint (DriveIOC.NavDrive_GetScanDist(mNavDriveIO, i) / *mPlotDistPtr, angle);
				widthPoints[i] = PlotPoint ((double)DriveIOC.NavDrive_GetScanWidth(mNavDriveIO, i) / *mPlotWidthPtr, angle);
			}
			e.Graphics.DrawPolygon (mDistDrawingPen, distPoints);
			e.Graphics.DrawPolygon (mWidthDrawingPen, widthPoints);
		}

		private unsafe void IsocEvents_Tick(object sender, System.EventArgs e)
		{
			DriveIOC.NavDrive_ProcessIsocEvents(mNavDriveIO);
			Invalidate ();
		}

		private void ValBoxMaxDistance_TextChanged(object sender, System.EventArgs e)
		{
			SetPlotMaxDistance ();
		}

		private void ValBoxMaxWidth_TextChanged(object sender, System.EventArgs e)
		{
			SetPlotMaxWidth ();
		}
	}
}
