/*
 * A fixed dialog with 21 image buttons, b0 to b20, lets the user pick one level. Clicking a button
 * parses a number from its name, pairs it with a copy of its image, writes both into
 * selectionState and closes the form. The caller must give selectionState at least two slots
 * before showing the form, or the click handler throws. InitializeComponent builds the layout
 * through small static helpers that only cast their object arguments and set one property or make
 * one call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CreditRatingSelection
{
    internal class RatingSelectorForm : Form
    {
        /// <summary>
        /// Result slots for the caller: index 0 receives the level as a boxed int and index 1 an
        /// Image. This class never creates the array.
        /// </summary>
        internal object[] selectionState;
        /// <summary>
        /// Nothing in this class assigns it, so the null check in Dispose skips it.
        /// </summary>
        private IContainer components;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button button5;
        private Button button6;
        private Button button7;
        private Button button8;
        private Button button9;
        private Button button10;
        private Button button11;
        private Button button12;
        private Button button13;
        private Button button14;
        private Button button15;
        private Button button16;
        private Button button17;
        private Button button18;
        private Button button19;
        private Button button20;
        private Button button0;
        private Label label1;

        internal RatingSelectorForm()
        {
            InitializeComponent();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            SetFormIcon(this, SoftwareActivation.SoftwareCheck.AppIcon);
        }

        /// <summary>
        /// Every level button shares this handler, so the level comes from the sender's name rather
        /// than from a separate handler per button.
        /// </summary>
        private void RateButton_Click(object sender, EventArgs e)
        {
            object level, image;
            Button button = (Button) sender;
            // Takes the name, removes every "b" and converts the rest to an int. For example,
            // "b17" becomes "17" and then 17. A name whose remainder is not numeric makes
            // Convert.ToInt32 throw FormatException.
            level = (object) ParseInt(ReplaceText(GetControlName(button), "b", ""));
            // Clone gives the caller a separate Image object instead of the one the button still
            // holds.
            image = ((Image) GetButtonImage(button)).Clone();
            selectionState[0] = level;
            selectionState[1] = image;
            // Closing comes last so both slots are filled before the caller reads them.
            CloseForm(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DisposeObject(components);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The 20 grid buttons sit in 5 columns at x 30 to 486, a step of 114 (108 width plus a 6
        /// gap), and 4 rows at y 49 to 136, a step of 29 (23 height plus 6). All of them share tab
        /// index 0. b0 sits alone above the grid at (30, 20), with the label beside it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(ResolveType(typeof(RatingSelectorForm).TypeHandle));
            button1 = new Button();
            button2 = new Button();
            button3 = new Button();
            button4 = new Button();
            button5 = new Button();
            button6 = new Button();
            button7 = new Button();
            button8 = new Button();
            button9 = new Button();
            button10 = new Button();
            button11 = new Button();
            button12 = new Button();
            button13 = new Button();
            button14 = new Button();
            button15 = new Button();
            button16 = new Button();
            button17 = new Button();
            button18 = new Button();
            button19 = new Button();
            button20 = new Button();
            button0 = new Button();
            label1 = new Label();
            this.SuspendLayout();

            // b1
            SetButtonImage(button1, (Image) GetResourceObject(resources, "b1.Image"));
            SetLocation(button1, new Point(30, 49));
            button1.Name = "b1";
            SetSize(button1, new Size(108, 23));
            SetTabIndex(button1, 0);
            SetUseVisualStyleBackColor(button1, true);
            AddClickHandler(button1, new EventHandler(RateButton_Click));

            // b2
            SetButtonImage(button2, (Image) resources.GetObject("b2.Image"));
            SetLocation(button2, new Point(144, 49));
            button2.Name = "b2";
            SetSize(button2, new Size(108, 23));
            button2.TabIndex = 0;
            SetUseVisualStyleBackColor(button2, true);
            AddClickHandler(button2, new EventHandler(RateButton_Click));

            // b3
            SetButtonImage(button3, (Image) GetResourceObject(resources, "b3.Image"));
            SetLocation(button3, new Point(258, 49));
            button3.Name = "b3";
            SetSize(button3, new Size(108, 23));
            SetTabIndex(button3, 0);
            SetUseVisualStyleBackColor(button3, true);
            AddClickHandler(button3, new EventHandler(RateButton_Click));

            // b4
            SetButtonImage(button4, (Image) GetResourceObject(resources, "b4.Image"));
            SetLocation(button4, new Point(372, 49));
            SetControlName(button4, "b4");
            SetSize(button4, new Size(108, 23));
            SetTabIndex(button4, 0);
            SetUseVisualStyleBackColor(button4, true);
            AddClickHandler(button4, new EventHandler(RateButton_Click));

            // b5
            SetButtonImage(button5, (Image) GetResourceObject(resources, "b5.Image"));
            SetLocation(button5, new Point(486, 49));
            SetControlName(button5, "b5");
            button5.Size = new Size(108, 23);
            SetTabIndex(button5, 0);
            SetUseVisualStyleBackColor(button5, true);
            AddClickHandler(button5, new EventHandler(RateButton_Click));

            // b6
            button6.Image = (Image) GetResourceObject(resources, "b6.Image");
            SetLocation(button6, new Point(30, 78));
            SetControlName(button6, "b6");
            SetSize(button6, new Size(108, 23));
            button6.TabIndex = 0;
            button6.UseVisualStyleBackColor = true;
            button6.Click += new EventHandler(RateButton_Click);

            // b7
            SetButtonImage(button7, (Image) resources.GetObject("b7.Image"));
            SetLocation(button7, new Point(144, 78));
            button7.Name = "b7";
            SetSize(button7, new Size(108, 23));
            SetTabIndex(button7, 0);
            SetUseVisualStyleBackColor(button7, true);
            button7.Click += new EventHandler(RateButton_Click);

            // b8
            button8.Image = (Image) GetResourceObject(resources, "b8.Image");
            SetLocation(button8, new Point(258, 78));
            SetControlName(button8, "b8");
            SetSize(button8, new Size(108, 23));
            SetTabIndex(button8, 0);
            SetUseVisualStyleBackColor(button8, true);
            AddClickHandler(button8, new EventHandler(RateButton_Click));

            // b9
            button9.Image = (Image) GetResourceObject(resources, "b9.Image");
            button9.Location = new Point(372, 78);
            SetControlName(button9, "b9");
            SetSize(button9, new Size(108, 23));
            button9.TabIndex = 0;
            SetUseVisualStyleBackColor(button9, true);
            AddClickHandler(button9, new EventHandler(RateButton_Click));

            // b10
            button10.Image = (Image) GetResourceObject(resources, "b10.Image");
            SetLocation(button10, new Point(486, 78));
            SetControlName(button10, "b10");
            SetSize(button10, new Size(108, 23));
            SetTabIndex(button10, 0);
            SetUseVisualStyleBackColor(button10, true);
            AddClickHandler(button10, new EventHandler(RateButton_Click));

            // b11
            button11.Image = (Image) GetResourceObject(resources, "b11.Image");
            SetLocation(button11, new Point(30, 107));
            SetControlName(button11, "b11");
            SetSize(button11, new Size(108, 23));
            SetTabIndex(button11, 0);
            button11.UseVisualStyleBackColor = true;
            AddClickHandler(button11, new EventHandler(RateButton_Click));

            // b12
            SetButtonImage(button12, (Image) GetResourceObject(resources, "b12.Image"));
            button12.Location = new Point(144, 107);
            SetControlName(button12, "b12");
            SetSize(button12, new Size(108, 23));
            SetTabIndex(button12, 0);
            SetUseVisualStyleBackColor(button12, true);
            AddClickHandler(button12, new EventHandler(RateButton_Click));

            // b13
            button13.Image = (Image) GetResourceObject(resources, "b13.Image");
            SetLocation(button13, new Point(258, 107));
            button13.Name = "b13";
            SetSize(button13, new Size(108, 23));
            button13.TabIndex = 0;
            SetUseVisualStyleBackColor(button13, true);
            AddClickHandler(button13, new EventHandler(RateButton_Click));

            // b14
            SetButtonImage(button14, (Image) GetResourceObject(resources, "b14.Image"));
            button14.Location = new Point(372, 107);
            SetControlName(button14, "b14");
            SetSize(button14, new Size(108, 23));
            SetTabIndex(button14, 0);
            SetUseVisualStyleBackColor(button14, true);
            AddClickHandler(button14, new EventHandler(RateButton_Click));

            // b15
            button15.Image = (Image) GetResourceObject(resources, "b15.Image");
            SetLocation(button15, new Point(486, 107));
            button15.Name = "b15";
            SetSize(button15, new Size(108, 23));
            SetTabIndex(button15, 0);
            SetUseVisualStyleBackColor(button15, true);
            AddClickHandler(button15, new EventHandler(RateButton_Click));

            // b16
            SetButtonImage(button16, (Image) GetResourceObject(resources, "b16.Image"));
            SetLocation(button16, new Point(30, 136));
            button16.Name = "b16";
            SetSize(button16, new Size(108, 23));
            SetTabIndex(button16, 0);
            SetUseVisualStyleBackColor(button16, true);
            button16.Click += new EventHandler(RateButton_Click);

            // b17
            SetButtonImage(button17, (Image) GetResourceObject(resources, "b17.Image"));
            SetLocation(button17, new Point(144, 136));
            button17.Name = "b17";
            button17.Size = new Size(108, 23);
            SetTabIndex(button17, 0);
            SetUseVisualStyleBackColor(button17, true);
            button17.Click += new EventHandler(RateButton_Click);

            // b18
            SetButtonImage(button18, (Image) resources.GetObject("b18.Image"));
            SetLocation(button18, new Point(258, 136));
            SetControlName(button18, "b18");
            SetSize(button18, new Size(108, 23));
            SetTabIndex(button18, 0);
            SetUseVisualStyleBackColor(button18, true);
            button18.Click += new EventHandler(RateButton_Click);

            // b19
            button19.Image = (Image) GetResourceObject(resources, "b19.Image");
            SetLocation(button19, new Point(372, 136));
            SetControlName(button19, "b19");
            SetSize(button19, new Size(108, 23));
            SetTabIndex(button19, 0);
            button19.UseVisualStyleBackColor = true;
            AddClickHandler(button19, new EventHandler(RateButton_Click));

            // b20
            SetButtonImage(button20, (Image) GetResourceObject(resources, "b20.Image"));
            SetLocation(button20, new Point(486, 136));
            button20.Name = "b20";
            button20.Size = new Size(108, 23);
            SetTabIndex(button20, 0);
            SetUseVisualStyleBackColor(button20, true);
            AddClickHandler(button20, new EventHandler(RateButton_Click));

            // b0
            SetButtonImage(button0, (Image) GetResourceObject(resources, "b0.Image"));
            SetLocation(button0, new Point(30, 20));
            SetControlName(button0, "b0");
            SetSize(button0, new Size(108, 23));
            SetTabIndex(button0, 1);
            button0.UseVisualStyleBackColor = true;
            button0.Click += new EventHandler(RateButton_Click);

            // label1
            label1.AutoSize = true;
            SetLocation(label1, new Point(144, 25));
            SetControlName(label1, "label1");
            SetSize(label1, new Size(71, 12));
            SetTabIndex(label1, 2);
            label1.Text = "← 心级以下";

            // form
            SetAutoScaleDimensions(this, new SizeF(6F, 12F));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            ClientSize = new Size(623, 185);
            this.Controls.Add((Control) label1);
            AddControl(GetControls(this), button0);
            AddControl(GetControls(this), button20);
            AddControl(GetControls(this), button15);
            AddControl(GetControls(this), button10);
            ((Control.ControlCollection) GetControls(this)).Add((Control) button5);
            AddControl(GetControls(this), button19);
            AddControl(GetControls(this), button14);
            AddControl(GetControls(this), button9);
            ((Control.ControlCollection) GetControls(this)).Add((Control) button4);
            AddControl(GetControls(this), button18);
            AddControl(this.Controls, button13);
            AddControl(GetControls(this), button8);
            AddControl(GetControls(this), button3);
            ((Control.ControlCollection) GetControls(this)).Add((Control) button17);
            this.Controls.Add((Control) button12);
            ((Control.ControlCollection) GetControls(this)).Add((Control) button7);
            ((Control.ControlCollection) GetControls(this)).Add((Control) button2);
            AddControl(GetControls(this), button16);
            AddControl(this.Controls, button11);
            AddControl(GetControls(this), button6);
            AddControl(this.Controls, button1);
            SetFormBorderStyle(this, FormBorderStyle.FixedSingle);
            SetMaximizeBox(this, false);
            SetMinimizeBox(this, false);
            this.Name = "CtlSelRate_Sel";
            SetControlText(this, "选择信誉等级");
            Load += new EventHandler(Form_Load);
            this.ResumeLayout(false);
            ApplyLayout(this);
        }

        internal static void SetFormIcon(object form, object icon)
        {
            ((Form) form).Icon = (Icon) icon;
        }

        internal static object GetControlName(object control)
        {
            return ((Control) control).Name;
        }

        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            return ((string) text).Replace((string) oldValue, (string) newValue);
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string.
        /// </summary>
        internal static int ParseInt(object text)
        {
            return Convert.ToInt32((string) text);
        }

        internal static object GetButtonImage(object button)
        {
            return ((ButtonBase) button).Image;
        }

        internal static void CloseForm(object form)
        {
            ((Form) form).Close();
        }

        internal static void DisposeObject(object disposable)
        {
            ((IDisposable) disposable).Dispose();
        }

        /// <summary>
        /// Supplies the form's own type to ComponentResourceManager, so keys such as "b1.Image" are
        /// looked up in this form's resources.
        /// </summary>
        internal static Type ResolveType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        internal static object GetResourceObject(object resources, object name)
        {
            return ((System.Resources.ResourceManager) resources).GetObject((string) name);
        }

        internal static void SetButtonImage(object button, object image)
        {
            ((ButtonBase) button).Image = (Image) image;
        }

        internal static void SetLocation(object control, Point location)
        {
            ((Control) control).Location = location;
        }

        internal static void SetSize(object control, Size size)
        {
            ((Control) control).Size = size;
        }

        internal static void SetTabIndex(object control, int tabIndex)
        {
            ((Control) control).TabIndex = tabIndex;
        }

        internal static void SetUseVisualStyleBackColor(object button, bool value)
        {
            ((ButtonBase) button).UseVisualStyleBackColor = value;
        }

        internal static void AddClickHandler(object control, object handler)
        {
            ((Control) control).Click += (EventHandler) handler;
        }

        internal static void SetControlName(object control, object name)
        {
            ((Control) control).Name = (string) name;
        }

        internal static void SetAutoScaleDimensions(object container, SizeF dimensions)
        {
            ((ContainerControl) container).AutoScaleDimensions = dimensions;
        }

        internal static void SetAutoScaleMode(object container, AutoScaleMode mode)
        {
            ((ContainerControl) container).AutoScaleMode = mode;
        }

        internal static object GetControls(object control)
        {
            return ((Control) control).Controls;
        }

        internal static void AddControl(object controls, object control)
        {
            ((Control.ControlCollection) controls).Add((Control) control);
        }

        internal static void SetFormBorderStyle(object form, FormBorderStyle style)
        {
            ((Form) form).FormBorderStyle = style;
        }

        internal static void SetMaximizeBox(object form, bool value)
        {
            ((Form) form).MaximizeBox = value;
        }

        internal static void SetMinimizeBox(object form, bool value)
        {
            ((Form) form).MinimizeBox = value;
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control) control).Text = (string) text;
        }

        /// <summary>
        /// Runs after ResumeLayout(false) to force one layout pass once every control has been
        /// added.
        /// </summary>
        internal static void ApplyLayout(object control)
        {
            ((Control) control).PerformLayout();
        }
    }
}
