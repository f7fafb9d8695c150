/*
 * Catches exceptions that escape the application's code, both those raised on the Windows Forms UI
 * thread and those unhandled on any thread of the AppDomain, and shows each as a plain-text report
 * in a modal feedback dialog. Creating an instance subscribes both handlers. Each handler passes
 * its own title and the exception to BuildErrorReport, which adds product, OS and framework
 * details from GetEnvironmentInfo. ShowErrorReport then gives the text to a FeedbackForm. The
 * static helpers take and return object and cast inside, so an argument of the wrong type throws
 * InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using App.Feedback;

namespace CrashReporting
{
	internal partial class GlobalExceptionHandler
	{
		/// <summary>
		/// Handlers are attached per instance, so creating a second instance adds a second pair,
		/// and each exception would then open two dialogs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal GlobalExceptionHandler()
		{
			GlobalExceptionHandler.RegisterThreadExceptionHandler(new ThreadExceptionEventHandler(this.OnThreadException));
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(this.OnUnhandledException);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			Exception ex = (Exception)GlobalExceptionHandler.GetThreadException(e);
			string text = this.BuildErrorReport("进程级错误", ex);
			this.ShowErrorReport(text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject can be any object, so a non-Exception throw yields null here, which
			// BuildErrorReport turns into a fixed note instead of details.
			Exception ex = e.ExceptionObject as Exception;
			string text = this.BuildErrorReport("线程级错误", ex);
			this.ShowErrorReport(text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string BuildErrorReport(string title, Exception ex)
		{
			// The report has a title banner, the environment block, a summary line in the form
			// "source -- target method -- message", and then the full ex.ToString() text with its
			// stack trace and inner exceptions.
			string text = (string)GlobalExceptionHandler.ConcatThreeStrings("--", title, "----------\r\n");
			text = (string)GlobalExceptionHandler.ConcatThreeStrings(text, this.GetEnvironmentInfo(), "\r\n");
			text += "--错误简述----------\r\n";
			// With no exception, the report ends after the header and environment block with a
			// fixed note.
			if (ex == null)
			{
				return (string)GlobalExceptionHandler.ConcatTwoStrings(text, "错误对象(Exception ex)为空。");
			}
			// A null Source becomes empty in Concat, and Convert.ToString turns a null TargetSite
			// into an empty string, so neither one throws.
			text = string.Concat(new string[]
			{
				text,
				(string)GlobalExceptionHandler.GetExceptionSource(ex),
				" -- ",
				Convert.ToString(ex.TargetSite),
				" -- ",
				(string)GlobalExceptionHandler.GetExceptionMessage(ex),
				"\r\n\r\n"
			});
			text = (string)GlobalExceptionHandler.ConcatTwoStrings(text, "--详细信息----------\r\n");
			return (string)GlobalExceptionHandler.ConcatTwoStrings(text, ex.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetEnvironmentInfo()
		{
			string text = "";
			// The product name and version are read from SoftwareActivation.SoftwareCheck. Concat
			// treats null elements as empty strings.
			text = (string)GlobalExceptionHandler.ConcatStringArray(new string[]
			{
				text,
				"软件识标:",
				SoftwareActivation.SoftwareCheck.AppProductName,
				"  版本:",
				SoftwareActivation.SoftwareCheck.AppProductVersion,
				"\r\n"
			});
			text = (string)GlobalExceptionHandler.ConcatFourStrings(text, "操作系统:", this.GetOsDescription(), "\r\n");
			// An object array is used because GetFrameworkVersion's result is joined through
			// ToString. The framework tag after it is fixed text and is not measured.
			text = (string)GlobalExceptionHandler.ConcatObjectArray(new object[]
			{
				text,
				"系统环境:NetVer:",
				BrowserLauncherApp.PathHelper.GetFrameworkVersion(),
				" FVer:Net4.5 CV\r\n"
			});
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetOsDescription()
		{
			// For example, "Microsoft Windows NT 6.1.7601 Service Pack 1" becomes "Microsoft
			// Windows NT 6.1.7601 Service Pack 1 64Bit".
			string text = (string)GlobalExceptionHandler.GetOsVersionString(GlobalExceptionHandler.GetOsVersion());
			if (GlobalExceptionHandler.Is64BitOs())
			{
				text = (string)GlobalExceptionHandler.ConcatTwoStrings(text, " 64Bit");
			}
			else
			{
				text += " 32Bit";
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowErrorReport(string report)
		{
			// The form gets the report before it is shown. ShowDialog blocks the calling thread
			// until the dialog closes, and its DialogResult is discarded.
			FeedbackForm feedbackForm = new FeedbackForm();
			feedbackForm.HandleFeedbackChoice(-1, report);
			GlobalExceptionHandler.ShowDialogForm(feedbackForm);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RegisterThreadExceptionHandler(object handler)
		{
			// The cast accepts only a ThreadExceptionEventHandler. Any other delegate throws
			// InvalidCastException here.
			Application.ThreadException += (ThreadExceptionEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetThreadException(object args)
		{
			return ((ThreadExceptionEventArgs)args).Exception;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThreeStrings(object first, object second, object third)
		{
			return (string)first + (string)second + (string)third;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatTwoStrings(object first, object second)
		{
			return (string)first + (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionSource(object exception)
		{
			return ((Exception)exception).Source;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object exception)
		{
			return ((Exception)exception).Message;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStringArray(object values)
		{
			return string.Concat((string[])values);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatFourStrings(object first, object second, object third, object fourth)
		{
			return (string)first + (string)second + (string)third + (string)fourth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatObjectArray(object values)
		{
			return string.Concat((object[])values);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOsVersion()
		{
			return Environment.OSVersion;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOsVersionString(object osVersion)
		{
			return ((OperatingSystem)osVersion).VersionString;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool Is64BitOs()
		{
			// This reports the bitness of the OS, not of the process, so a 32-bit process on
			// 64-bit Windows still gets "64Bit".
			return Environment.Is64BitOperatingSystem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowDialogForm(object form)
		{
			return ((Form)form).ShowDialog();
		}
	}
}
