using System;

namespace ItemDownloader
{
public partial class MainForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Designer variable used to keep track of non-visual components.
    /// </summary>
    private System.ComponentModel.IContainer components;
    public TopBarControl.TopBar configStore;
    public System.Windows.Forms.TabControl mainTabs;
    public System.Windows.Forms.TabPage settingsTab;
    public System.Windows.Forms.TabPage advancedTab;
    public System.Windows.Forms.TabPage downloadTab;
    public System.Windows.Forms.GroupBox downloadGroupBox;
    public System.Windows.Forms.Panel shopPanel;
    public System.Windows.Forms.DataGridView itemsGrid;
    public System.Windows.Forms.Button removeSelectedButton;
    public System.Windows.Forms.Button selectAllButton;
    public System.Windows.Forms.Button menuButton;
    public System.Windows.Forms.DataGridViewTextBoxColumn titleColumn;
    public System.Windows.Forms.DataGridViewTextBoxColumn priceColumn;
    public System.Windows.Forms.DataGridViewTextBoxColumn linkColumn;
    public System.Windows.Forms.DataGridViewTextBoxColumn salesColumn;
    public System.Windows.Forms.Label shopLabel;
    public System.Windows.Forms.Button addItemsButton;
    public System.Windows.Forms.Label logLabel;
    public System.Windows.Forms.TabPage itemsTab;
    public System.Windows.Forms.Button searchItemsButton;
    public System.Windows.Forms.Panel listPanel;
    public System.Windows.Forms.Label urlHintLabel;
    public System.Windows.Forms.CheckBox attributeImagesCheckBox;
    public System.Windows.Forms.CheckBox chkIncludeId;
    public System.Windows.Forms.CheckBox autoRefreshCheckBox;
    public System.Windows.Forms.CheckBox chkIncludeTitle;
    public System.Windows.Forms.Button downloadButton;
    public System.Windows.Forms.CheckBox chkIncludeShop;
    public System.Windows.Forms.CheckBox mobileDescriptionCheckBox;
    public System.Windows.Forms.CheckBox chkIncludeSales;
    public System.Windows.Forms.CheckBox selectPricesCheckBox;
    public System.Windows.Forms.Button fetchButton;
    public System.Windows.Forms.Label shopUrlLabel;
    public System.Windows.Forms.ContextMenuStrip itemContextMenu;
    public System.Windows.Forms.ToolStripMenuItem importMenuItem;
    public System.Windows.Forms.ToolStripMenuItem exportMenuItem;
    public System.Windows.Forms.TabPage generalTab;
    public System.Windows.Forms.Panel optionPanel;
    public System.Windows.Forms.Button closeButton;
    public System.Windows.Forms.TabControl optionTabs;
    public System.Windows.Forms.Button startButton;
    public System.Windows.Forms.TextBox keywordTextBox;
    public System.Windows.Forms.Label statusLabel;
    public System.Windows.Forms.OpenFileDialog openFileDialog;
    public System.Windows.Forms.NotifyIcon trayIcon;
    public System.Windows.Forms.ToolTip hintTooltip;
    public System.Windows.Forms.Button removeAllButton;
    public LogViewer.LogViewerControl logWriter;
    public telraRen.Cow.CT.CtcUpBar taobaoClient;
    public UpdateNotice.UpdateBar registryHelper;
    public System.Windows.Forms.Button invertSelectionButton;
    public System.Windows.Forms.SaveFileDialog exportFileDialog;
    public System.Windows.Forms.SaveFileDialog saveFileDialog;
    public System.Windows.Forms.Button listButton;
    public System.Windows.Forms.Button logMenuButton;
    public System.Windows.Forms.Label countLabel;

	#region Windows Form Designer generated code
    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void InitializeComponent()
	{
	this.components = new System.ComponentModel.Container();
	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
	this.listButton = new System.Windows.Forms.Button();
	this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
	this.statusLabel = new System.Windows.Forms.Label();
	this.mainTabs = new System.Windows.Forms.TabControl();
	this.itemsTab = new System.Windows.Forms.TabPage();
	this.listPanel = new System.Windows.Forms.Panel();
	this.shopPanel = new System.Windows.Forms.Panel();
	this.itemsGrid = new System.Windows.Forms.DataGridView();
	this.titleColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
	this.priceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
	this.linkColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
	this.salesColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
	this.removeSelectedButton = new System.Windows.Forms.Button();
	this.selectAllButton = new System.Windows.Forms.Button();
	this.menuButton = new System.Windows.Forms.Button();
	this.invertSelectionButton = new System.Windows.Forms.Button();
	this.countLabel = new System.Windows.Forms.Label();
	this.removeAllButton = new System.Windows.Forms.Button();
	this.optionTabs = new System.Windows.Forms.TabControl();
	this.advancedTab = new System.Windows.Forms.TabPage();
	this.searchItemsButton = new System.Windows.Forms.Button();
	this.shopLabel = new System.Windows.Forms.Label();
	this.addItemsButton = new System.Windows.Forms.Button();
	this.generalTab = new System.Windows.Forms.TabPage();
	this.keywordTextBox = new System.Windows.Forms.TextBox();
	this.logLabel = new System.Windows.Forms.Label();
	this.downloadGroupBox = new System.Windows.Forms.GroupBox();
	this.chkIncludeShop = new System.Windows.Forms.CheckBox();
	this.mobileDescriptionCheckBox = new System.Windows.Forms.CheckBox();
	this.chkIncludeSales = new System.Windows.Forms.CheckBox();
	this.attributeImagesCheckBox = new System.Windows.Forms.CheckBox();
	this.chkIncludeId = new System.Windows.Forms.CheckBox();
	this.autoRefreshCheckBox = new System.Windows.Forms.CheckBox();
	this.chkIncludeTitle = new System.Windows.Forms.CheckBox();
	this.downloadButton = new System.Windows.Forms.Button();
	this.selectPricesCheckBox = new System.Windows.Forms.CheckBox();
	this.settingsTab = new System.Windows.Forms.TabPage();
	this.optionPanel = new System.Windows.Forms.Panel();
	this.urlHintLabel = new System.Windows.Forms.Label();
	this.closeButton = new System.Windows.Forms.Button();
	this.shopUrlLabel = new System.Windows.Forms.Label();
	this.fetchButton = new System.Windows.Forms.Button();
	this.downloadTab = new System.Windows.Forms.TabPage();
	this.logMenuButton = new System.Windows.Forms.Button();
	this.logWriter = new LogViewer.LogViewerControl();
	this.startButton = new System.Windows.Forms.Button();
	this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
	this.hintTooltip = new System.Windows.Forms.ToolTip(this.components);
	this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
	this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
	this.itemContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
	this.importMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.configStore = new TopBarControl.TopBar();
	this.taobaoClient = new telraRen.Cow.CT.CtcUpBar();
	this.registryHelper = new UpdateNotice.UpdateBar();
	this.mainTabs.SuspendLayout();
	this.itemsTab.SuspendLayout();
	this.listPanel.SuspendLayout();
	this.shopPanel.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).BeginInit();
	this.optionTabs.SuspendLayout();
	this.advancedTab.SuspendLayout();
	this.generalTab.SuspendLayout();
	this.downloadGroupBox.SuspendLayout();
	this.settingsTab.SuspendLayout();
	this.optionPanel.SuspendLayout();
	this.downloadTab.SuspendLayout();
	this.itemContextMenu.SuspendLayout();
	this.SuspendLayout();
	// 
	// listButton
	// 
	this.listButton.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
	this.listButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
	this.listButton.Location = new System.Drawing.Point(43, 63);
	this.listButton.Name = "btnSearch";
	this.listButton.Size = new System.Drawing.Size(248, 28);
	this.listButton.TabIndex = 67;
	this.listButton.Text = "开始按店铺分类添加";
	this.hintTooltip.SetToolTip(this.listButton, "高级方式，用于下载整个店铺，或是下载其中一个分类。");
	this.listButton.UseVisualStyleBackColor = true;
	this.listButton.Click += new System.EventHandler(this.ListShopItems);
	// 
	// saveFileDialog
	// 
	this.saveFileDialog.Filter = "CSV文件|*.csv";
	// 
	// statusLabel
	// 
	this.statusLabel.AutoSize = true;
	this.statusLabel.Enabled = false;
	this.statusLabel.Location = new System.Drawing.Point(45, 17);
	this.statusLabel.Name = "label2";
	this.statusLabel.Size = new System.Drawing.Size(59, 12);
	this.statusLabel.TabIndex = 71;
	this.statusLabel.Text = "网店网址:";
	// 
	// mainTabs
	// 
	this.mainTabs.Controls.Add(this.itemsTab);
	this.mainTabs.Controls.Add(this.settingsTab);
	this.mainTabs.Controls.Add(this.downloadTab);
	this.mainTabs.Location = new System.Drawing.Point(20, 27);
	this.mainTabs.Name = "tabDef";
	this.mainTabs.Padding = new System.Drawing.Point(10, 6);
	this.mainTabs.SelectedIndex = 0;
	this.mainTabs.Size = new System.Drawing.Size(791, 536);
	this.mainTabs.TabIndex = 78;
	// 
	// itemsTab
	// 
	this.itemsTab.Controls.Add(this.listPanel);
	this.itemsTab.Location = new System.Drawing.Point(4, 28);
	this.itemsTab.Name = "tabSearch";
	this.itemsTab.Size = new System.Drawing.Size(783, 504);
	this.itemsTab.TabIndex = 4;
	this.itemsTab.Text = "主运行界面";
	this.itemsTab.UseVisualStyleBackColor = true;
	// 
	// listPanel
	// 
	this.listPanel.Controls.Add(this.shopPanel);
	this.listPanel.Controls.Add(this.optionTabs);
	this.listPanel.Controls.Add(this.logLabel);
	this.listPanel.Controls.Add(this.downloadGroupBox);
	this.listPanel.Dock = System.Windows.Forms.DockStyle.Fill;
	this.listPanel.Location = new System.Drawing.Point(0, 0);
	this.listPanel.Name = "panSearch";
	this.listPanel.Size = new System.Drawing.Size(783, 504);
	this.listPanel.TabIndex = 87;
	// 
	// shopPanel
	// 
	this.shopPanel.Controls.Add(this.itemsGrid);
	this.shopPanel.Controls.Add(this.removeSelectedButton);
	this.shopPanel.Controls.Add(this.selectAllButton);
	this.shopPanel.Controls.Add(this.menuButton);
	this.shopPanel.Controls.Add(this.invertSelectionButton);
	this.shopPanel.Controls.Add(this.countLabel);
	this.shopPanel.Controls.Add(this.removeAllButton);
	this.shopPanel.Location = new System.Drawing.Point(4, 11);
	this.shopPanel.Name = "panList";
	this.shopPanel.Size = new System.Drawing.Size(428, 461);
	this.shopPanel.TabIndex = 90;
	// 
	// itemsGrid
	// 
	this.itemsGrid.AllowUserToAddRows = false;
	this.itemsGrid.AllowUserToDeleteRows = false;
	this.itemsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
	this.itemsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.titleColumn,
            this.priceColumn,
            this.linkColumn,
            this.salesColumn});
	this.itemsGrid.Location = new System.Drawing.Point(9, 6);
	this.itemsGrid.Name = "dgvSearch";
	this.itemsGrid.ReadOnly = true;
	this.itemsGrid.RowHeadersWidth = 5;
	this.itemsGrid.RowTemplate.Height = 23;
	this.itemsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
	this.itemsGrid.Size = new System.Drawing.Size(408, 421);
	this.itemsGrid.TabIndex = 6;
	this.itemsGrid.Tag = "0";
	this.itemsGrid.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OpenItemDetail);
	// 
	// titleColumn
	// 
	this.titleColumn.HeaderText = "iid";
	this.titleColumn.Name = "iid";
	this.titleColumn.ReadOnly = true;
	this.titleColumn.Visible = false;
	// 
	// priceColumn
	// 
	this.priceColumn.HeaderText = "宝贝标题";
	this.priceColumn.Name = "title";
	this.priceColumn.ReadOnly = true;
	this.priceColumn.Width = 300;
	// 
	// linkColumn
	// 
	this.linkColumn.HeaderText = "价格";
	this.linkColumn.Name = "price";
	this.linkColumn.ReadOnly = true;
	this.linkColumn.Width = 80;
	// 
	// salesColumn
	// 
	this.salesColumn.HeaderText = "cid";
	this.salesColumn.Name = "cid";
	this.salesColumn.ReadOnly = true;
	this.salesColumn.Visible = false;
	// 
	// removeSelectedButton
	// 
	this.removeSelectedButton.Location = new System.Drawing.Point(284, 430);
	this.removeSelectedButton.Name = "btnSearchDel";
	this.removeSelectedButton.Size = new System.Drawing.Size(63, 23);
	this.removeSelectedButton.TabIndex = 77;
	this.removeSelectedButton.Text = "移除选中";
	this.removeSelectedButton.UseVisualStyleBackColor = true;
	this.removeSelectedButton.Click += new System.EventHandler(this.OnRemoveRowsClick);
	// 
	// selectAllButton
	// 
	this.selectAllButton.Location = new System.Drawing.Point(188, 430);
	this.selectAllButton.Name = "btnSearchAll";
	this.selectAllButton.Size = new System.Drawing.Size(44, 23);
	this.selectAllButton.TabIndex = 78;
	this.selectAllButton.Text = "全选";
	this.selectAllButton.UseVisualStyleBackColor = true;
	this.selectAllButton.Click += new System.EventHandler(this.OnSelectAllClick);
	// 
	// menuButton
	// 
	this.menuButton.Location = new System.Drawing.Point(157, 430);
	this.menuButton.Name = "btnIn";
	this.menuButton.Size = new System.Drawing.Size(25, 23);
	this.menuButton.TabIndex = 86;
	this.menuButton.Text = "...";
	this.hintTooltip.SetToolTip(this.menuButton, "导入或导出待下载列表（仅列表）");
	this.menuButton.UseVisualStyleBackColor = true;
	this.menuButton.Click += new System.EventHandler(this.ShowItemMenu);
	// 
	// invertSelectionButton
	// 
	this.invertSelectionButton.Location = new System.Drawing.Point(235, 430);
	this.invertSelectionButton.Name = "btnSearchFan";
	this.invertSelectionButton.Size = new System.Drawing.Size(45, 23);
	this.invertSelectionButton.TabIndex = 78;
	this.invertSelectionButton.Text = "反选";
	this.invertSelectionButton.UseVisualStyleBackColor = true;
	this.invertSelectionButton.Click += new System.EventHandler(this.OnInvertSelectionClick);
	// 
	// countLabel
	// 
	this.countLabel.Location = new System.Drawing.Point(15, 430);
	this.countLabel.Name = "lblSearch";
	this.countLabel.Size = new System.Drawing.Size(86, 23);
	this.countLabel.TabIndex = 79;
	this.countLabel.Text = "...";
	this.countLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	// 
	// removeAllButton
	// 
	this.removeAllButton.Location = new System.Drawing.Point(350, 430);
	this.removeAllButton.Name = "btnSearchDelAll";
	this.removeAllButton.Size = new System.Drawing.Size(67, 23);
	this.removeAllButton.TabIndex = 83;
	this.removeAllButton.Text = "移除所有";
	this.removeAllButton.UseVisualStyleBackColor = true;
	this.removeAllButton.Click += new System.EventHandler(this.OnClearGridClick);
	// 
	// optionTabs
	// 
	this.optionTabs.Controls.Add(this.advancedTab);
	this.optionTabs.Controls.Add(this.generalTab);
	this.optionTabs.Location = new System.Drawing.Point(441, 11);
	this.optionTabs.Name = "tabSel";
	this.optionTabs.Padding = new System.Drawing.Point(10, 6);
	this.optionTabs.SelectedIndex = 0;
	this.optionTabs.Size = new System.Drawing.Size(337, 144);
	this.optionTabs.TabIndex = 89;
	// 
	// advancedTab
	// 
	this.advancedTab.Controls.Add(this.searchItemsButton);
	this.advancedTab.Controls.Add(this.shopLabel);
	this.advancedTab.Controls.Add(this.addItemsButton);
	this.advancedTab.Location = new System.Drawing.Point(4, 28);
	this.advancedTab.Name = "tabSelOne";
	this.advancedTab.Padding = new System.Windows.Forms.Padding(3);
	this.advancedTab.Size = new System.Drawing.Size(329, 112);
	this.advancedTab.TabIndex = 1;
	this.advancedTab.Text = "指定下载";
	this.advancedTab.UseVisualStyleBackColor = true;
	// 
	// searchItemsButton
	// 
	this.searchItemsButton.Image = ((System.Drawing.Image)(resources.GetObject("btnAddBrow.Image")));
	this.searchItemsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
	this.searchItemsButton.Location = new System.Drawing.Point(41, 62);
	this.searchItemsButton.Name = "btnAddBrow";
	this.searchItemsButton.Size = new System.Drawing.Size(244, 30);
	this.searchItemsButton.TabIndex = 88;
	this.searchItemsButton.Text = "淘宝搜索整页下载";
	this.hintTooltip.SetToolTip(this.searchItemsButton, "使用浏览器在淘宝搜索指定关键词进行批量抓取。\r\n抓取后的宝贝会显示在左边的待下载列表中。");
	this.searchItemsButton.UseVisualStyleBackColor = true;
	this.searchItemsButton.Click += new System.EventHandler(this.AddItemsFromSearch);
	// 
	// shopLabel
	// 
	this.shopLabel.AutoSize = true;
	this.shopLabel.Enabled = false;
	this.shopLabel.Location = new System.Drawing.Point(36, 76);
	this.shopLabel.Name = "label5";
	this.shopLabel.Size = new System.Drawing.Size(0, 12);
	this.shopLabel.TabIndex = 87;
	// 
	// addItemsButton
	// 
	this.addItemsButton.Image = ((System.Drawing.Image)(resources.GetObject("btnAddItems.Image")));
	this.addItemsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
	this.addItemsButton.Location = new System.Drawing.Point(41, 18);
	this.addItemsButton.Name = "btnAddItems";
	this.addItemsButton.Size = new System.Drawing.Size(244, 30);
	this.addItemsButton.TabIndex = 86;
	this.addItemsButton.Text = "单个或批量下载";
	this.hintTooltip.SetToolTip(this.addItemsButton, "方便快捷的下载方式，直用宝贝的网址来下载。\r\n添加后的宝贝会显示在左边的待下载列表中。");
	this.addItemsButton.UseVisualStyleBackColor = true;
	this.addItemsButton.Click += new System.EventHandler(this.AddItemsByAddress);
	// 
	// generalTab
	// 
	this.generalTab.Controls.Add(this.keywordTextBox);
	this.generalTab.Controls.Add(this.listButton);
	this.generalTab.Controls.Add(this.statusLabel);
	this.generalTab.Location = new System.Drawing.Point(4, 28);
	this.generalTab.Name = "tabSelList";
	this.generalTab.Padding = new System.Windows.Forms.Padding(3);
	this.generalTab.Size = new System.Drawing.Size(329, 112);
	this.generalTab.TabIndex = 0;
	this.generalTab.Text = "整店下载";
	this.generalTab.UseVisualStyleBackColor = true;
	// 
	// keywordTextBox
	// 
	this.keywordTextBox.Location = new System.Drawing.Point(43, 34);
	this.keywordTextBox.Name = "txtShop";
	this.keywordTextBox.Size = new System.Drawing.Size(248, 21);
	this.keywordTextBox.TabIndex = 78;
	this.hintTooltip.SetToolTip(this.keywordTextBox, "网店的网址如：\r\nhttps://demo-shop.taobao.example\r\nhttps://demo-shop.tmall.example\r\n");
	// 
	// logLabel
	// 
	this.logLabel.Location = new System.Drawing.Point(19, 477);
	this.logLabel.Name = "lblInfo";
	this.logLabel.Size = new System.Drawing.Size(754, 17);
	this.logLabel.TabIndex = 10;
	this.logLabel.Text = "......";
	this.logLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
	// 
	// downloadGroupBox
	// 
	this.downloadGroupBox.Controls.Add(this.chkIncludeShop);
	this.downloadGroupBox.Controls.Add(this.mobileDescriptionCheckBox);
	this.downloadGroupBox.Controls.Add(this.chkIncludeSales);
	this.downloadGroupBox.Controls.Add(this.attributeImagesCheckBox);
	this.downloadGroupBox.Controls.Add(this.chkIncludeId);
	this.downloadGroupBox.Controls.Add(this.autoRefreshCheckBox);
	this.downloadGroupBox.Controls.Add(this.chkIncludeTitle);
	this.downloadGroupBox.Controls.Add(this.downloadButton);
	this.downloadGroupBox.Controls.Add(this.selectPricesCheckBox);
	this.downloadGroupBox.Location = new System.Drawing.Point(441, 161);
	this.downloadGroupBox.Name = "gbDown";
	this.downloadGroupBox.Size = new System.Drawing.Size(338, 311);
	this.downloadGroupBox.TabIndex = 84;
	this.downloadGroupBox.TabStop = false;
	this.downloadGroupBox.Text = "下载宝贝";
	// 
	// chkIncludeShop
	// 
	this.chkIncludeShop.AutoSize = true;
	this.chkIncludeShop.Location = new System.Drawing.Point(56, 212);
	this.chkIncludeShop.Name = "c_下载视频";
	this.chkIncludeShop.Size = new System.Drawing.Size(120, 16);
	this.chkIncludeShop.TabIndex = 89;
	this.chkIncludeShop.Text = "同时下载主图视频";
	this.hintTooltip.SetToolTip(this.chkIncludeShop, "下载主图视频，视频会比较占空间，会拖慢下载速度\r\n视频存放在和csv对应名称的文件夹中,如需要,需手动添加到淘宝助理");
	this.chkIncludeShop.UseVisualStyleBackColor = true;
	this.chkIncludeShop.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// mobileDescriptionCheckBox
	// 
	this.mobileDescriptionCheckBox.AutoSize = true;
	this.mobileDescriptionCheckBox.Location = new System.Drawing.Point(56, 187);
	this.mobileDescriptionCheckBox.Name = "c_手机描述";
	this.mobileDescriptionCheckBox.Size = new System.Drawing.Size(168, 16);
	this.mobileDescriptionCheckBox.TabIndex = 89;
	this.mobileDescriptionCheckBox.Text = "同时下载手机版的宝贝描述";
	this.hintTooltip.SetToolTip(this.mobileDescriptionCheckBox, "下载手机版的宝贝描述将会下载手机版中的图片用于图片搬家");
	this.mobileDescriptionCheckBox.UseVisualStyleBackColor = true;
	this.mobileDescriptionCheckBox.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// chkIncludeSales
	// 
	this.chkIncludeSales.AutoSize = true;
	this.chkIncludeSales.Location = new System.Drawing.Point(56, 140);
	this.chkIncludeSales.Name = "c_去超链接";
	this.chkIncludeSales.Size = new System.Drawing.Size(156, 16);
	this.chkIncludeSales.TabIndex = 88;
	this.chkIncludeSales.Text = "去除宝贝描述中的超链接";
	this.chkIncludeSales.UseVisualStyleBackColor = true;
	this.chkIncludeSales.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// attributeImagesCheckBox
	// 
	this.attributeImagesCheckBox.AutoSize = true;
	this.attributeImagesCheckBox.Location = new System.Drawing.Point(56, 118);
	this.attributeImagesCheckBox.Name = "c_商家编码";
	this.attributeImagesCheckBox.Size = new System.Drawing.Size(96, 16);
	this.attributeImagesCheckBox.TabIndex = 86;
	this.attributeImagesCheckBox.Text = "下载商家编码";
	this.hintTooltip.SetToolTip(this.attributeImagesCheckBox, "商家编码是宝贝的数字id\r\n可通过和网址组合可快速找到宝贝的源下载地址");
	this.attributeImagesCheckBox.UseVisualStyleBackColor = true;
	this.attributeImagesCheckBox.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// chkIncludeId
	// 
	this.chkIncludeId.AutoSize = true;
	this.chkIncludeId.Location = new System.Drawing.Point(56, 79);
	this.chkIncludeId.Name = "c_销售属性图";
	this.chkIncludeId.Size = new System.Drawing.Size(120, 16);
	this.chkIncludeId.TabIndex = 85;
	this.chkIncludeId.Text = "下载销售属性图片";
	this.hintTooltip.SetToolTip(this.chkIncludeId, "和销售属性相关的图片,如各种颜色尺寸的");
	this.chkIncludeId.UseVisualStyleBackColor = true;
	this.chkIncludeId.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// autoRefreshCheckBox
	// 
	this.autoRefreshCheckBox.AutoSize = true;
	this.autoRefreshCheckBox.Location = new System.Drawing.Point(56, 164);
	this.autoRefreshCheckBox.Name = "c_宝贝描述图";
	this.autoRefreshCheckBox.Size = new System.Drawing.Size(216, 16);
	this.autoRefreshCheckBox.TabIndex = 83;
	this.autoRefreshCheckBox.Text = "下载宝贝描述中的图片用于图片搬家\r\n";
	this.hintTooltip.SetToolTip(this.autoRefreshCheckBox, "会把宝贝描述图片一并下载到本地的描述图片目录\r\n然后用淘宝助理上传宝贝时可把描述图片上传到您的空间\r\n图片空间10年11月15日起1心以下的用户是免费使用的");
	this.autoRefreshCheckBox.UseVisualStyleBackColor = true;
	this.autoRefreshCheckBox.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// chkIncludeTitle
	// 
	this.chkIncludeTitle.AutoSize = true;
	this.chkIncludeTitle.Location = new System.Drawing.Point(56, 57);
	this.chkIncludeTitle.Name = "c_销售属性";
	this.chkIncludeTitle.Size = new System.Drawing.Size(210, 16);
	this.chkIncludeTitle.TabIndex = 81;
	this.chkIncludeTitle.Text = "下载销售属性(自定义名称数量等) ";
	this.hintTooltip.SetToolTip(this.chkIncludeTitle, "附加的属性，如颜色尺码和数量等等..");
	this.chkIncludeTitle.UseVisualStyleBackColor = true;
	this.chkIncludeTitle.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// downloadButton
	// 
	this.downloadButton.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
	this.downloadButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
	this.downloadButton.Location = new System.Drawing.Point(40, 249);
	this.downloadButton.Name = "btnDown";
	this.downloadButton.Size = new System.Drawing.Size(244, 37);
	this.downloadButton.TabIndex = 76;
	this.downloadButton.Text = "开始下载这些宝贝为CSV文件";
	this.downloadButton.UseVisualStyleBackColor = true;
	this.downloadButton.Click += new System.EventHandler(this.OnDownloadClick);
	// 
	// selectPricesCheckBox
	// 
	this.selectPricesCheckBox.AutoSize = true;
	this.selectPricesCheckBox.Checked = true;
	this.selectPricesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
	this.selectPricesCheckBox.Enabled = false;
	this.selectPricesCheckBox.Location = new System.Drawing.Point(56, 31);
	this.selectPricesCheckBox.Name = "c__宝贝主图宝贝属性";
	this.selectPricesCheckBox.Size = new System.Drawing.Size(192, 16);
	this.selectPricesCheckBox.TabIndex = 82;
	this.selectPricesCheckBox.Text = "下载宝贝主图和宝贝属性(必须)";
	this.hintTooltip.SetToolTip(this.selectPricesCheckBox, "必须的，没有这些则无法上传\r\n宝贝属性就是类目属性,含关键与非关键的属性\r\n");
	this.selectPricesCheckBox.UseVisualStyleBackColor = true;
	this.selectPricesCheckBox.CheckedChanged += new System.EventHandler(this.SaveSettings);
	// 
	// settingsTab
	// 
	this.settingsTab.Controls.Add(this.optionPanel);
	this.settingsTab.Location = new System.Drawing.Point(4, 28);
	this.settingsTab.Name = "tabOption";
	this.settingsTab.Size = new System.Drawing.Size(783, 504);
	this.settingsTab.TabIndex = 5;
	this.settingsTab.Text = "系统设置";
	this.settingsTab.UseVisualStyleBackColor = true;
	// 
	// optionPanel
	// 
	this.optionPanel.Controls.Add(this.urlHintLabel);
	this.optionPanel.Controls.Add(this.closeButton);
	this.optionPanel.Controls.Add(this.shopUrlLabel);
	this.optionPanel.Controls.Add(this.fetchButton);
	this.optionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
	this.optionPanel.Location = new System.Drawing.Point(0, 0);
	this.optionPanel.Name = "panOption";
	this.optionPanel.Size = new System.Drawing.Size(783, 504);
	this.optionPanel.TabIndex = 106;
	// 
	// urlHintLabel
	// 
	this.urlHintLabel.Location = new System.Drawing.Point(125, 56);
	this.urlHintLabel.Name = "lAutoSet";
	this.urlHintLabel.Size = new System.Drawing.Size(534, 82);
	this.urlHintLabel.TabIndex = 101;
	this.urlHintLabel.Text = "本软件的各种设置已优化为免设置自动状态,无需复杂的设置直接使用即可\r\n\r\n如：当某宝贝下载时出现问题,本软件会自动从其他线路尝试下载宝贝,已最优化为自动\r\n\r\n如：遇图片下载失败,本软件会分几次再次下载,有问题的图片自动清理等，已最优化为自动";
	this.urlHintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	// 
	// closeButton
	// 
	this.closeButton.Location = new System.Drawing.Point(240, 200);
	this.closeButton.Name = "btnSetImage";
	this.closeButton.Size = new System.Drawing.Size(282, 30);
	this.closeButton.TabIndex = 105;
	this.closeButton.Text = "下载图片处理设置";
	this.closeButton.UseVisualStyleBackColor = true;
	this.closeButton.Click += new System.EventHandler(this.ShowPictureSettings);
	// 
	// shopUrlLabel
	// 
	this.shopUrlLabel.Enabled = false;
	this.shopUrlLabel.Location = new System.Drawing.Point(125, 372);
	this.shopUrlLabel.Name = "label3";
	this.shopUrlLabel.Size = new System.Drawing.Size(534, 65);
	this.shopUrlLabel.TabIndex = 104;
	this.shopUrlLabel.Text = "提示：从3.1.3版本开始，整店下载列表宝贝时需要登录到淘宝才能列表.\r\n\r\n担心账号安全的朋友可以用手机扫码的方式手机登录。\r\n\r\n另外，本软件请不要多开，整店下载多开会更慢，需要等几小时或一天才能再次列表..\r\n";
	this.shopUrlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	// 
	// fetchButton
	// 
	this.fetchButton.Location = new System.Drawing.Point(240, 257);
	this.fetchButton.Name = "btnData";
	this.fetchButton.Size = new System.Drawing.Size(282, 30);
	this.fetchButton.TabIndex = 98;
	this.fetchButton.Text = "宝贝描述图片设置/整理";
	this.fetchButton.UseVisualStyleBackColor = true;
	this.fetchButton.Click += new System.EventHandler(this.ShowPictureCleaner);
	// 
	// downloadTab
	// 
	this.downloadTab.Controls.Add(this.logMenuButton);
	this.downloadTab.Controls.Add(this.logWriter);
	this.downloadTab.Location = new System.Drawing.Point(4, 28);
	this.downloadTab.Name = "tabLog";
	this.downloadTab.Padding = new System.Windows.Forms.Padding(3);
	this.downloadTab.Size = new System.Drawing.Size(783, 504);
	this.downloadTab.TabIndex = 2;
	this.downloadTab.Text = "运行日志";
	this.downloadTab.UseVisualStyleBackColor = true;
	// 
	// logMenuButton
	// 
	this.logMenuButton.Location = new System.Drawing.Point(578, 462);
	this.logMenuButton.Name = "btnLog";
	this.logMenuButton.Size = new System.Drawing.Size(179, 27);
	this.logMenuButton.TabIndex = 2;
	this.logMenuButton.Text = "日志操作";
	this.logMenuButton.UseVisualStyleBackColor = true;
	this.logMenuButton.Click += new System.EventHandler(this.ShowLogMenu);
	// 
	// logWriter
	// 
	this.logWriter.Location = new System.Drawing.Point(13, 16);
	this.logWriter.Name = "logs";
	this.logWriter.Size = new System.Drawing.Size(757, 435);
	this.logWriter.TabIndex = 0;
	// 
	// startButton
	// 
	this.startButton.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
	this.startButton.Location = new System.Drawing.Point(435, 11);
	this.startButton.Name = "btnTest";
	this.startButton.Size = new System.Drawing.Size(140, 25);
	this.startButton.TabIndex = 76;
	this.startButton.Text = "Debug_Test";
	this.startButton.UseVisualStyleBackColor = false;
	this.startButton.Visible = false;
	this.startButton.Click += new System.EventHandler(this.OnDebugTestClick);
	// 
	// trayIcon
	// 
	this.trayIcon.Visible = true;
	// 
	// hintTooltip
	// 
	this.hintTooltip.AutoPopDelay = 5000;
	this.hintTooltip.InitialDelay = 100;
	this.hintTooltip.ReshowDelay = 1;
	this.hintTooltip.ShowAlways = true;
	// 
	// openFileDialog
	// 
	this.openFileDialog.Filter = "文本文件|*.txt";
	// 
	// exportFileDialog
	// 
	this.exportFileDialog.Filter = "文本文件|*.txt";
	// 
	// itemContextMenu
	// 
	this.itemContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importMenuItem,
            this.exportMenuItem});
	this.itemContextMenu.Name = "cmsDef";
	this.itemContextMenu.Size = new System.Drawing.Size(161, 48);
	// 
	// importMenuItem
	// 
	this.importMenuItem.Name = "导入待下载列表ToolStripMenuItem";
	this.importMenuItem.Size = new System.Drawing.Size(160, 22);
	this.importMenuItem.Text = "导入待下载列表";
	this.importMenuItem.Click += new System.EventHandler(this.ImportItems);
	// 
	// exportMenuItem
	// 
	this.exportMenuItem.Name = "导出待下载列表ToolStripMenuItem";
	this.exportMenuItem.Size = new System.Drawing.Size(160, 22);
	this.exportMenuItem.Text = "导出待下载列表";
	this.exportMenuItem.Click += new System.EventHandler(this.ExportItems);
	// 
	// configStore
	// 
	this.configStore.Location = new System.Drawing.Point(588, 12);
	this.configStore.Name = "TopBar";
	this.configStore.Size = new System.Drawing.Size(216, 25);
	this.configStore.TabIndex = 57;
	// 
	// taobaoClient
	// 
	this.taobaoClient.Location = new System.Drawing.Point(24, 574);
	this.taobaoClient.Name = "UpBar";
	this.taobaoClient.Size = new System.Drawing.Size(125, 17);
	this.taobaoClient.TabIndex = 59;
	// 
	// registryHelper
	// 
	this.registryHelper.Location = new System.Drawing.Point(151, 572);
	this.registryHelper.Name = "DownBar";
	this.registryHelper.Size = new System.Drawing.Size(643, 20);
	this.registryHelper.TabIndex = 58;
	// 
	// MainForm
	// 
	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.ClientSize = new System.Drawing.Size(829, 604);
	this.Controls.Add(this.startButton);
	this.Controls.Add(this.configStore);
	this.Controls.Add(this.mainTabs);
	this.Controls.Add(this.taobaoClient);
	this.Controls.Add(this.registryHelper);
	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
	this.MaximizeBox = false;
	this.Name = "frmMain";
	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	this.Text = "{on} - {sn}软件出品";
	this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmExit);
	this.Load += new System.EventHandler(this.OnFormLoad);
	this.SizeChanged += new System.EventHandler(this.MinimizeToTray);
	this.trayIcon.Click += new System.EventHandler(this.RestoreFromTray);
	this.mainTabs.ResumeLayout(false);
	this.itemsTab.ResumeLayout(false);
	this.listPanel.ResumeLayout(false);
	this.shopPanel.ResumeLayout(false);
	((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).EndInit();
	this.optionTabs.ResumeLayout(false);
	this.advancedTab.ResumeLayout(false);
	this.advancedTab.PerformLayout();
	this.generalTab.ResumeLayout(false);
	this.generalTab.PerformLayout();
	this.downloadGroupBox.ResumeLayout(false);
	this.downloadGroupBox.PerformLayout();
	this.settingsTab.ResumeLayout(false);
	this.optionPanel.ResumeLayout(false);
	this.downloadTab.ResumeLayout(false);
	this.itemContextMenu.ResumeLayout(false);
	this.ResumeLayout(false);

}
#endregion
}
}
