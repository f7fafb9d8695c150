/*
 * Shows one check box bound to the auto-update setting held by
 * AppLauncher.StartupController.Updates. Load copies the stored value into the box, and each
 * change of the box writes the new value back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;



namespace telraRen.Cow.CT
{
	#region CtcUpBar 的摘要说明.
	public class CtcUpBar : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox chkUpdate;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        private System.Windows.Forms.ToolTip toolTip1;
		
		public CtcUpBar()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}
		#region 自动获取软件版本信息 =================================================================	
        private void chkUpdate_CheckedChanged(object sender, System.EventArgs e)
		{
            AppLauncher.StartupController.Updates.SetAutoUpdateEnabled(chkUpdate.Checked);
        }
		#endregion			
		
		private void CtcUpBar_Load(object sender, System.EventArgs e)
		{
			// When the running application's ProductName contains "Microsoft", the stored setting
			// is not read and the box keeps its unchecked default. Setting Checked to true raises
			// CheckedChanged, which writes the same value straight back.
			if (System.Windows.Forms.Application.ProductName.IndexOf("Microsoft") > -1) return;
            chkUpdate.Checked = AppLauncher.StartupController.Updates.IsAutoUpdateEnabled();						
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows.Forms 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.chkUpdate = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // chkUpdate
            // 
            this.chkUpdate.AutoSize = true;
            this.chkUpdate.Location = new System.Drawing.Point(0, 0);
            this.chkUpdate.Name = "chkUpdate";
            this.chkUpdate.Size = new System.Drawing.Size(120, 16);
            this.chkUpdate.TabIndex = 57;
            this.chkUpdate.Text = "自动检查版本更新";
            this.toolTip1.SetToolTip(this.chkUpdate, "如勾选中则会自动检查是否有新版本.(每次软件启动时检查)");
            this.chkUpdate.UseVisualStyleBackColor = true;
            this.chkUpdate.CheckedChanged += new System.EventHandler(this.chkUpdate_CheckedChanged);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 1;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            // 
            // CtcUpBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkUpdate);
            this.Name = "CtcUpBar";
            this.Size = new System.Drawing.Size(125, 17);
            this.Load += new System.EventHandler(this.CtcUpBar_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

	}
	#endregion	

}
