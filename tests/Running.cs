using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NavRangerClient.Tests
{
	/// <summary>
	/// Runs the program through its own Main, with the simulated device, and runs the steps inside
	/// its message loop once both windows are up; closing NavView then ends the run.
	/// </summary>
	static unsafe class Running
	{
		public static void Run(Action<NavView, NavControl> theSteps)
		{
			ExceptionDispatchInfo failure = null;
			Timer start = new Timer();
			int waited = 0;
			start.Interval = 100;
			start.Tick += delegate
			{
				// the steps begin once the control window shows a live distance, or after 10 s
				NavControl control = (NavControl)Application.OpenForms["NavControl"];
				string dist = control == null ? "" : Get<TextBox>(control, "ValBoxCurDistance").Text;
				if ((dist == "" || double.Parse(dist, CultureInfo.InvariantCulture) == 0) && ++waited < 100) return;
				start.Stop();
				NavView view = (NavView)Application.OpenForms["NavView"];
				try { theSteps(view, control); }
				catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
				view.Close();
			};
			start.Start();
			typeof(NavView).Assembly.EntryPoint.Invoke(null, null);
			start.Dispose();
			if (failure != null) failure.Throw();
		}

		public static T Get<T>(Form theForm, string theName)
		{
			return (T)theForm.GetType().GetField(theName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(theForm);
		}

		/// <summary>
		/// Under Mono, FieldInfo.GetValue boxes what a pointer field points at, not the pointer, so
		/// the field is read by IL.
		/// </summary>
		public static void* Ptr(Form theForm, string theName)
		{
			FieldInfo field = theForm.GetType().GetField(theName, BindingFlags.NonPublic | BindingFlags.Instance);
			DynamicMethod read = new DynamicMethod("Read", typeof(IntPtr), new Type[] { typeof(Form) }, typeof(Running).Module, true);
			ILGenerator il = read.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldfld, field);
			il.Emit(OpCodes.Ret);
			return ((IntPtr)read.Invoke(null, new object[] { theForm })).ToPointer();
		}

		public static CNavDriveIO *IO(Form theForm)
		{
			return (CNavDriveIO*)Ptr(theForm, "mNavDriveIO");
		}

		public static UInt16 Word(Form theForm, int theOffset)
		{
			return *((UInt16*)IO(theForm) + theOffset);
		}

		public static void Tick(NavControl theControl)
		{
			typeof(NavControl).GetMethod("ControlTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(theControl, new object[] { null, EventArgs.Empty });
		}

		public static void Click(Form theForm, string theButton)
		{
			Get<Button>(theForm, theButton).PerformClick();
		}
	}
}
