using System;
using System.Drawing;
using System.Windows.Forms;
using AppLauncher;

namespace TopBarControl
{
    /// <summary>
    /// The main window's top strip: skin, about and help, served by the startup hub.
    /// </summary>
    public class TopBar : UserControl
    {
        public TopBar()
        {
            Size = new Size(216, 25);
            AddLink("换肤", "skin", 0);
            AddLink("关于", "about", 72);
            AddLink("帮助", "help", 144);
        }

        private void AddLink(string text, string command, int left)
        {
            LinkLabel link = new LinkLabel();
            link.Text = text;
            link.AutoSize = true;
            link.Location = new Point(left, 5);
            link.LinkClicked += delegate { StartupController.HandleCommand(command); };
            Controls.Add(link);
        }
    }
}
