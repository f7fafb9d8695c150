/*
 * Reports details about the assembly that defines an object's runtime type. A kind selector
 * chooses between the assembly's version string and its full display name. Each reflection and
 * string step goes through a small static helper.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace AssemblyInfo
{
	public partial class AssemblyVersionInfo
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AssemblyVersionInfo()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetFullAssemblyName(object target)
		{
			return GetAssemblyInfo(target, "full");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetAssemblyInfo(object target, string kind)
		{
			// Any kind other than exactly "ver" or "full" leaves this empty, so an unknown
			// selector returns an empty string instead of failing. Both comparisons are
			// case-sensitive ordinal matches.
			string text = "";
			// The target must be non-null. Its runtime type, not its declared type, decides which
			// assembly is inspected.
			Assembly assembly = (Assembly)GetAssemblyOf(target.GetType());
			if (StringsEqual(kind, "ver"))
			{
				Version version = (Version)GetVersionOf(GetAssemblyName(assembly));
				text = (string)ConcatStrings(text, version.ToString());
			}
			else if (kind == "full")
			{
				text = (string)ConcatStrings(text, ((AssemblyName)GetAssemblyName(assembly)).FullName);
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAssemblyOf(Type type)
		{
			return Assembly.GetAssembly(type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringsEqual(object left, object right)
		{
			return (string)left == (string)right;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAssemblyName(object assembly)
		{
			return ((Assembly)assembly).GetName();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVersionOf(object assemblyName)
		{
			return ((AssemblyName)assemblyName).Version;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}
	}
}
