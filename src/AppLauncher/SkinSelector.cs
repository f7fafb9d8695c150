using System;
using System.Drawing;
using System.Windows.Forms;

namespace AppLauncher
{
    /// <summary>
    /// Keeps the chosen skin index (the outside skin engine is not part of the program) and lets
    /// the user pick another one; each applied index is reported through SkinChanged.
    /// </summary>
    public class SkinSelector
    {
        public delegate void SkinChangedHandler(int index);

        public event SkinChangedHandler SkinChanged;

        public int SkinIndex;

        public void ApplySkin(int index)
        {
            SkinIndex = index;
            if (SkinChanged != null)
            {
                SkinChanged(index);
            }
        }

        public void ShowSelector()
        {
            using (Form form = new Form())
            {
                NumericUpDown number = new NumericUpDown();
                Button ok = new Button();
                form.Text = "选择皮肤";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ClientSize = new Size(220, 50);
                number.Location = new Point(12, 14);
                number.Maximum = 99;
                number.Value = Math.Min(Math.Max(SkinIndex, 0), 99);
                ok.Location = new Point(133, 12);
                ok.Text = "确定";
                ok.DialogResult = DialogResult.OK;
                form.Controls.Add(number);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ApplySkin((int)number.Value);
                }
            }
        }
    }
}
