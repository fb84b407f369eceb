/*
 * Declares shared enums and delegate types, a helper that reads, writes and calls members of a
 * Windows Forms control by name, and the argument type for progress events. PropertyInvoker looks
 * the member up by reflection, wraps it in one of the delegate types declared here, and passes it
 * to Control.Invoke. Control.Invoke runs the delegate on the thread that owns the control and
 * waits for it to finish.
 */
using System;
using System.IO.Pipes;
using System.Windows.Forms;
using Lorvator.Utility.Dialogs;
using System.CodeDom.Compiler;

namespace Lorvator.Utility
{
	public enum KnownProcesses
	{
		MICROSOFT_WORD = 1,
		MICROSOFT_EXCEL = 2,
		MICROSOFT_PPT = 3,
		NOTEPAD = 4,
		UNKNOWN = 5
	}
}

namespace Lorvator.Utility.Dialogs
{
	/// <summary>
	/// These match PropertyInfo.SetValue and GetValue with an index array, so those methods can be
	/// bound to them directly.
	/// </summary>
	public delegate void SetValueDelegate(object obj, object val, object[] index);
	public delegate object GetValueDelegate(object obj, object[] index);
	public delegate void IntDelegate(int val);
	public delegate void IntDelegate2(int val1, int Val2);
	public delegate void EmptyDelegate();

}

namespace Lorvator.Utility.Dialogs
{
	public class PropertyInvoker
	{
		public static void SetControlProperty(Control ctrl, string propName, object val)
		{
			SetValueDelegate d = new SetValueDelegate(ctrl.GetType().GetProperty(propName).SetValue);
			ctrl.Invoke(d, new object[] {ctrl, val, null});
		}

		public static void SetControlProperty(Control ctrl, string propName, object val, int index)
		{
			// For an indexed property the index goes in as a one-element array, so index 2 becomes
			// { 2 }.
			SetValueDelegate d = new SetValueDelegate(ctrl.GetType().GetProperty(propName).SetValue);
			ctrl.Invoke(d, new object[] {ctrl, val, new object[] {index}});
		}

		public static Object GetControlProperty(Control ctrl, string propName)
		{
			GetValueDelegate d = new GetValueDelegate(ctrl.GetType().GetProperty(propName).GetValue);
			return ctrl.Invoke(d, new object[] {ctrl, null});
		}

		public static Object GetControlProperty(Control ctrl, string propName, int index)
		{
			GetValueDelegate d = new GetValueDelegate(ctrl.GetType().GetProperty(propName).GetValue);
			return ctrl.Invoke(d, new object[] {ctrl, new object[] {index}});
		}

		public static void InvokeControlMethod2Int(Control ctrl, string methodName, int Val1, int Val2)
		{
			System.Reflection.MethodInfo info = ctrl.GetType().GetMethod(methodName);
			// Because throwOnBindFailure is false, a method that is not void with two int
			// parameters gives null, and the call is then skipped without an error.
			Delegate d = Delegate.CreateDelegate(typeof(IntDelegate2), ctrl, info, false);
			if(d != null)
			{
				ctrl.Invoke(d, new object[] {Val1, Val2});
			}
		}

		public PropertyInvoker()
		{
		}


	}

	public enum ProgressEventType
	{
		MinMax,
		Step,
		Text,
		Heading,
		Complete,
		/// <summary>The job runs on with no step count.</summary>
		JOB_INTERMEDIATE
	}

	public class ProgressEventArgs : EventArgs
	{
		public ProgressEventArgs()
		{
		}

		public int Value
		{
			get
			{
				return iValue;
			}
			set
			{
				iValue = value;
			}
		}

		public int Min
		{
			get
			{
				return iMin;
			}
			set
			{
				iMin = value;
			}
		}

		public int Max
		{
			get
			{
				return iMax;
			}
			set
			{
				iMax = value;
			}
		}

		public string Text
		{
			get
			{
				return sText;
			}
			set
			{
				sText = value;
			}
		}

		public ProgressEventType Type
		{
			get
			{
				return eType;
			}
			set
			{
				eType = value;
			}
		}

		/// <summary>
		/// If these are left unset, the numbers are 0, Text is null and Type is MinMax, the enum's
		/// first member.
		/// </summary>
		private int iValue;
		private int iMin;
		private int iMax;
		private string sText;
		private ProgressEventType eType;
	}
}

namespace Lorvator.Utility.Dialogs
{
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
