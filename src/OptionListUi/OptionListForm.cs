/*
 * Turns pasted HTML into C# source lines. The user puts markup containing option elements in the
 * upper text box, and clicking the button writes one sfl.Add call per option into the lower box,
 * holding the option's caption and value attribute. Construction builds the controls, the Load
 * handler then assigns the icon, and the click handler reads txt1 and overwrites txt2. The static
 * helpers each cast their object arguments to a concrete type and forward a single property set or
 * call.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace OptionListUi
{
    internal partial class OptionListForm : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Output box that receives the generated lines and is overwritten on every click.
        /// </summary>
        private System.Windows.Forms.TextBox txt2;
        private System.Windows.Forms.Button btnShow;
        /// <summary>
        /// Input box for the HTML; its starting text is read from the form's resources.
        /// </summary>
        private System.Windows.Forms.TextBox txt1;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		internal OptionListForm()
        {
			// InitializeState does nothing, so only InitializeComponent shapes the form; it has to
			// run before any control is used because it is what creates them.
			InitializeState(this);
            InitializeComponent();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		private void OptionListForm_Load(object sender, EventArgs e)
        {
			// Runs on the Load event, after construction; SetIcon casts the SoftwareCheck.AppIcon
			// value to Icon and throws InvalidCastException if it is any other type.
			SetIcon(this, SoftwareActivation.SoftwareCheck.AppIcon);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		private void btnShow_Click(object sender, EventArgs e)
        {
            // Non-breaking space entities are dropped before parsing, so a caption written as
            // "&nbsp;Item" is emitted as "Item" and never carries the entity text.
            string html = txt1.Text.Replace("&nbsp;", "");
            string result = "";
            // Each element is one slice of the HTML between an "<option" marker and the following
            // "/option>" marker, so text outside option elements never reaches the output.
            string[] options = TextTools.TextExtractor.ExtractAllBetween(html, "<option", "/option>");
            for (int index = 0; index < options.Length; index++)
            {
                // The caption is taken between a ">" and the next "<"; in a slice such as '
                // value="7">Red<' that gives Red.
                string caption = TextTools.TextExtractor.ExtractBetween(options[index], ">", "<");
                // The value is read from a double-quoted value attribute; single-quoted attributes
                // do not match this marker.
                string value = TextTools.TextExtractor.ExtractBetween(options[index], "value=\"", "\"");
                // Each option appends one line ending in CRLF; for caption Red and value 7 the
                // line is sfl.Add(new string[] { "Red","7"  });.
                result = string.Concat(new string[] { result, "sfl.Add(new string[] { \"", caption, "\",\"", value, "\"  });\r\n" });
            }
            // With no option elements the loop never runs and txt2 is set to an empty string.
            txt2.Text = result;
        }
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose call and not from the
            // finalizer path, where disposing is false.
            if (disposing && components != null)
            {
				DisposeObject(components);
            }
            // The base Form dispose runs on both paths, whether or not components exists.
            base.Dispose(disposing);
        }

		/// <summary>
		/// Takes the form but does nothing with it.
		/// </summary>
		static void InitializeState(object o) { }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() { return true; }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() { return false; }
        
		/// <summary>
		/// Like the other static helpers below, this casts its object arguments to concrete types,
		/// so an argument of the wrong type throws InvalidCastException at the cast.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		internal static void SetIcon(object c, object i)
        {
			((Form)c).Icon = (System.Drawing.Icon)i;
        }
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		internal static object GetText(object c)
        {
			return ((Control)c).Text;
        }
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		internal static object ReplaceText(object c, object i, object s)
        {
			// string.Replace changes every occurrence, so an empty replacement removes all of
			// them.
			return ((string)c).Replace((string)i, (string)s);
        }
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		internal static object ExtractBetween(object c, object i, object s)
        {
			return TextTools.TextExtractor.ExtractBetween((string)c, (string)i, (string)s);
        }
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		internal static object ConcatStrings(object c)
        {
			return string.Concat((string[])c);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object c, object i)
        {
			((Control)c).Text = (string)i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object c)
        {
			((IDisposable)c).Dispose();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type TypeOf(RuntimeTypeHandle c)
        {
			return Type.GetTypeFromHandle(c);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocation(object c, System.Drawing.Point i)
        {
			((Control)c).Location = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMultiline(object c, bool i)
        {
			((TextBoxBase)c).Multiline = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlName(object c, object i)
        {
			((Control)c).Name = (string)i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetScrollBars(object c, ScrollBars i)
        {
			((TextBox)c).ScrollBars = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSize(object c, System.Drawing.Size i)
        {
			((Control)c).Size = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object c, int i)
        {
			((Control)c).TabIndex = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceString(object c, object i)
        {
			// ResourceManager.GetString returns null when the key is not found.
			return ((System.Resources.ResourceManager)c).GetString((string)i);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object c, System.Drawing.SizeF i)
        {
			((ContainerControl)c).AutoScaleDimensions = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object c, AutoScaleMode i)
        {
			((ContainerControl)c).AutoScaleMode = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object c, System.Drawing.Size i)
        {
			((Form)c).ClientSize = i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControl(object c, object i)
        {
			((Control.ControlCollection)c).Add((Control)i);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControls(object c)
        {
			return ((Control)c).Controls;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormName(object c, object i)
        {
			((Control)c).Name = (string)i;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddLoadHandler(object c, object i)
        {
			((Form)c).Load += (EventHandler)i;
        }
        
		/// <summary>
		/// Creates the three controls between SuspendLayout and ResumeLayout so layout is applied
		/// once at the end; txt1's text is looked up in the resources for this form type, and the
		/// Click and Load handlers are attached here, so without these lines the form does nothing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(TypeOf(typeof(OptionListForm).TypeHandle));
            this.txt2 = new System.Windows.Forms.TextBox();
            this.btnShow = new System.Windows.Forms.Button();
            this.txt1 = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // txt2
            // 
            txt2.Location = new System.Drawing.Point(12, 219);
            txt2.Multiline = true; 
            txt2.Name = "txt2";
            txt2.ScrollBars = ScrollBars.Vertical;
            txt2.Size = new System.Drawing.Size(590, 115);
            txt2.TabIndex = 5;
            // 
            // btnShow
            // 
            btnShow.Location = new System.Drawing.Point(226, 354);
            btnShow.Name = "btnShow";
            btnShow.Size = new System.Drawing.Size(125, 36);
            btnShow.TabIndex = 4;
            btnShow.Text = "btnShow";
            btnShow.UseVisualStyleBackColor = true;
            btnShow.Click += new System.EventHandler(btnShow_Click);
            // 
            // txt1
            // 
            txt1.Location = new System.Drawing.Point(12, 12);
            txt1.Multiline = true;
            txt1.Name = "txt1";
            txt1.ScrollBars = ScrollBars.Vertical;
            txt1.Size = new System.Drawing.Size(590, 201);
            txt1.TabIndex = 3;
            txt1.Text= resources.GetString("txt1.Text");
            // 
            // frmTempSfl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(620, 408);
            this.Controls.Add(this.txt2);
            this.Controls.Add(this.btnShow);
            this.Controls.Add(this.txt1);
            Name = "frmTempSfl";
            Text = "TmpSfl";
            Load += new System.EventHandler(OptionListForm_Load);
            ResumeLayout(false);
            this.PerformLayout();
        }
        
    }
}
