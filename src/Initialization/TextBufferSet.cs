/*
 * Groups forty-six string fields with one Profiles.Profile and one Documents.Document instance in
 * a single mutable holder. The class has no constructor or methods, so every value is read and set
 * directly by code in the same assembly through its internal fields.
 */
namespace Initialization
{
	internal class TextBufferSet
	{
		/// <summary>
		/// Each of the forty-six strings starts as an empty string rather than null, so a reader
		/// can concatenate it or call string members before anything assigns it.
		/// </summary>
		internal string TextBuffer01 = "";
		internal string TextBuffer02 = "";
		internal string TextBuffer03 = "";
		internal string TextBuffer04 = "";
		internal string TextBuffer05 = "";
		internal string TextBuffer06 = "";
		internal string TextBuffer07 = "";
		internal string TextBuffer08 = "";
		internal string TextBuffer09 = "";
		internal string TextBuffer10 = "";
		internal string TextBuffer11 = "";
		internal string TextBuffer12 = "";
		internal string TextBuffer13 = "";
		internal string TextBuffer14 = "";
		internal string TextBuffer15 = "";
		internal string TextBuffer16 = "";
		internal string TextBuffer17 = "";
		internal string TextBuffer18 = "";
		internal string TextBuffer19 = "";
		internal string TextBuffer20 = "";
		internal string TextBuffer21 = "";
		internal string TextBuffer22 = "";
		internal string TextBuffer23 = "";
		internal string TextBuffer24 = "";
		internal string TextBuffer25 = "";
		internal string TextBuffer26 = "";
		internal string TextBuffer27 = "";
		internal string TextBuffer28 = "";
		internal string TextBuffer29 = "";
		internal string TextBuffer30 = "";
		internal string TextBuffer31 = "";
		internal string TextBuffer32 = "";
		internal string TextBuffer33 = "";
		internal string TextBuffer34 = "";
		internal string TextBuffer35 = "";
		internal string TextBuffer36 = "";
		internal string TextBuffer37 = "";
		internal string TextBuffer38 = "";
		internal string TextBuffer39 = "";
		internal string TextBuffer40 = "";
		internal string TextBuffer41 = "";
		internal string TextBuffer42 = "";
		internal string TextBuffer43 = "";
		internal string TextBuffer44 = "";
		internal string TextBuffer45 = "";
		internal string TextBuffer46 = "";
		/// <summary>
		/// The field initializer runs once per new TextBufferSet, so each set gets its own Profile.
		/// Two sets share one only if a caller assigns the same object to both.
		/// </summary>
		internal Profiles.Profile Options = new Profiles.Profile();
		/// <summary>
		/// The Document is also created separately for each instance, and replacing it leaves
		/// Options untouched.
		/// </summary>
		internal Documents.Document Context = new Documents.Document();
	}
}
