/*
 * Renders a line of text in a chosen installed font, size, bold/italic style and colors into a
 * bitmap preview, and saves it as an image file at an integer zoom, optionally also one file per
 * character. Nearly every control change ends in DrawPicture, which validates through InputCheck,
 * measures with FontUtil, draws into a new Bitmap and swaps it into pictureBox while filling the
 * size labels. Saving does not scale the preview: SaveImage redraws at font size times zoom. The
 * setting struct is filled by ReadSetting during Load and refilled from the controls in FormClosed
 * before WriteSetting, with XmlLocation restoring and storing the window position around both.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using Tools.File;
using Tools.Forms;
using Tools.Text;

namespace FontImage {
	/// <summary>
	/// MainForm の概要の説明です。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form {
		/// <remarks>クラス名</remarks>
		private const string strClassName = "FontImage";
		/// <remarks>デバッグ出力時のタイトル</remarks>
		private const string strDebugTitle = strClassName + ": ";

		#region 自動生成されたコード
		/// <summary>
		/// Container that owns the tooltip; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelBase;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Label labelComment;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.CheckBox checkSplit;
		private System.Windows.Forms.ComboBox comboZoom;
		private System.Windows.Forms.Label labeZoom;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Panel panelList;
		private System.Windows.Forms.Button buttonClipCopy;
		private System.Windows.Forms.ListBox listFont;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.GroupBox groupStatus;
		/// <summary>
		/// labelWSize/labelHSize show the preview bitmap's pixel size, and labelWFile/labelHFile
		/// show those values times the zoom.
		/// </summary>
		private System.Windows.Forms.Label labelHFile;
		private System.Windows.Forms.Label labelHSize;
		private System.Windows.Forms.Label labelWFile;
		private System.Windows.Forms.Label labelWSize;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelH;
		private System.Windows.Forms.Label labelW;
		private System.Windows.Forms.GroupBox groupAttribute;
		private System.Windows.Forms.CheckBox checkBold;
		private System.Windows.Forms.CheckBox checkItalic;
		private System.Windows.Forms.Label labelSize;
		private System.Windows.Forms.ComboBox comboSize;
		private System.Windows.Forms.Button buttonRedraw;
		private System.Windows.Forms.GroupBox groupText;
		private System.Windows.Forms.TextBox textText;
		private System.Windows.Forms.GroupBox groupColor;
		/// <summary>
		/// labelColor's ForeColor and BackColor are the only store of the chosen text and
		/// background colors; drawing, saving and settings all read them from here.
		/// </summary>
		private System.Windows.Forms.Label labelColor;
		private System.Windows.Forms.Button buttonColorReset;
		private System.Windows.Forms.Button buttonBackColor;
		private System.Windows.Forms.Button buttonTextColor;
		private System.Windows.Forms.Panel panelImage;
		private System.Windows.Forms.Panel panelScroll;
		/// <summary>
		/// labelMessage and pictureBox are shown alternately: SetMessage shows the label and
		/// ClearMesssage shows the picture.
		/// </summary>
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.CheckBox checkTrans;

		#endregion

		/// <remarks>待機用</remarks>
		private WaitCursor wait = new WaitCursor();

		/// <remarks>初期ディレクトリ</remarks>
		private static string strInitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

		/// <summary>
		/// Entries are uppercase because buttonSave_Click compares them against the chosen file's
		/// extension after ToUpper.
		/// </summary>
		private static string[] strExtList = { ".BMP", ".GIF", ".PNG", ".TIF", ".TIFF", ".JPG", ".JPEG" };

		/// <remarks>XML保存用</remarks>
		internal struct SettingStruct {
			/// <summary>
			/// Keys passed to XmlSetting.GetString/SetString in ReadSetting and WriteSetting.
			/// </summary>
			public const string nodeFontName = "Setting/FontName";
			public const string nodeFontSize = "Setting/FontSize";
			public const string nodeFontBold = "Setting/FontBold";
			public const string nodeFontItalic = "Setting/FontItalic";
			public const string nodeFontColor = "Setting/FontColor";
			public const string nodeBackColor = "Setting/BackColor";
			public const string nodeDirectory = "Setting/Directory";
			public const string nodeFilter = "Setting/Filter";
			/// <summary>
			/// Holds values between ReadSetting in Load and WriteSetting in FormClosed; colors are
			/// kept as Color.ToArgb integers.
			/// </summary>
			public string strFontName;
			public int nFontSize;
			public bool bFontBold;
			public bool bFontItalic;
			public int nFontColor;
			public int nBackColor;
			public string strDirectory;
			/// <summary>
			/// Zero-based filter index; SaveFileDialog.FilterIndex is one-based, so the save code
			/// adds 1 when opening and subtracts 1 when storing.
			/// </summary>
			public int nFilter;
		};

		/// <summary>
		/// Until ReadSetting succeeds this holds struct defaults (null strings, zeros, false), and
		/// Load's checks skip those values.
		/// </summary>
		private SettingStruct setting=new SettingStruct();

		/// <remarks>初期状態の文字色</remarks>
		private Color defaultForeColor;
		/// <remarks>初期状態の背景色</remarks>
		private Color defaultBackColor;
		/// <remarks>初期状態のフォントサイズ</remarks>
		private int defaultFontSize;
		/// <remarks>読み込まれたフィルタ</remarks>
		private int initialFilter;

		/// <summary>
		///  コンストラクタ
		/// </summary>
		public MainForm() {
			//
			// Windows フォーム デザイナ サポートに必須です。
			//
			InitializeComponent();

			//タブページのイメージを透過
			panelBase.BackColor = Color.Transparent;

			// Captured in the constructor, before Load applies stored settings, so the color reset
			// button and ReadSetting's fallbacks use the designer's values.
			defaultForeColor = labelColor.ForeColor;
			defaultBackColor = labelColor.BackColor;
			// Parses the designer's size text ("32"); int.Parse throws if that text is not an
			// integer.
			defaultFontSize = int.Parse(comboSize.Text);
		}

		/// <summary>
		///  終了時の処理
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.comboZoom = new System.Windows.Forms.ComboBox();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClipCopy = new System.Windows.Forms.Button();
            this.checkBold = new System.Windows.Forms.CheckBox();
            this.checkItalic = new System.Windows.Forms.CheckBox();
            this.comboSize = new System.Windows.Forms.ComboBox();
            this.buttonRedraw = new System.Windows.Forms.Button();
            this.textText = new System.Windows.Forms.TextBox();
            this.buttonColorReset = new System.Windows.Forms.Button();
            this.buttonBackColor = new System.Windows.Forms.Button();
            this.buttonTextColor = new System.Windows.Forms.Button();
            this.checkTrans = new System.Windows.Forms.CheckBox();
            this.checkSplit = new System.Windows.Forms.CheckBox();
            this.panelBase = new System.Windows.Forms.Panel();
            this.panelImage = new System.Windows.Forms.Panel();
            this.panelScroll = new System.Windows.Forms.Panel();
            this.labelMessage = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.groupStatus = new System.Windows.Forms.GroupBox();
            this.labelHFile = new System.Windows.Forms.Label();
            this.labelHSize = new System.Windows.Forms.Label();
            this.labelWFile = new System.Windows.Forms.Label();
            this.labelWSize = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelH = new System.Windows.Forms.Label();
            this.labelW = new System.Windows.Forms.Label();
            this.groupAttribute = new System.Windows.Forms.GroupBox();
            this.labelSize = new System.Windows.Forms.Label();
            this.groupText = new System.Windows.Forms.GroupBox();
            this.groupColor = new System.Windows.Forms.GroupBox();
            this.labelColor = new System.Windows.Forms.Label();
            this.panelList = new System.Windows.Forms.Panel();
            this.listFont = new System.Windows.Forms.ListBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labeZoom = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelComment = new System.Windows.Forms.Label();
            this.panelBase.SuspendLayout();
            this.panelImage.SuspendLayout();
            this.panelScroll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panelMain.SuspendLayout();
            this.groupStatus.SuspendLayout();
            this.groupAttribute.SuspendLayout();
            this.groupText.SuspendLayout();
            this.groupColor.SuspendLayout();
            this.panelList.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboZoom
            // 
            this.comboZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboZoom.FormatString = "N0";
            this.comboZoom.FormattingEnabled = true;
            this.comboZoom.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.comboZoom.Location = new System.Drawing.Point(123, 14);
            this.comboZoom.MaxLength = 3;
            this.comboZoom.Name = "comboZoom";
            this.comboZoom.Size = new System.Drawing.Size(48, 20);
            this.comboZoom.TabIndex = 2;
            this.comboZoom.Text = "1";
            this.toolTip.SetToolTip(this.comboZoom, "保存倍率を入力して下さい");
            this.comboZoom.SelectedIndexChanged += new System.EventHandler(this.comboZoom_SelectedIndexChanged);
            this.comboZoom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboZoom_KeyPress);
            this.comboZoom.TextUpdate += new System.EventHandler(this.comboSize_TextUpdate);
            // 
            // buttonExit
            // 
            this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExit.Location = new System.Drawing.Point(504, 9);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(50, 30);
            this.buttonExit.TabIndex = 3;
            this.buttonExit.Text = "終了";
            this.toolTip.SetToolTip(this.buttonExit, "終了します");
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.Location = new System.Drawing.Point(8, 8);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(77, 31);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "ファイル保存";
            this.toolTip.SetToolTip(this.buttonSave, "イメージファイルに保存します");
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClipCopy
            // 
            this.buttonClipCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClipCopy.Location = new System.Drawing.Point(8, 230);
            this.buttonClipCopy.Name = "buttonClipCopy";
            this.buttonClipCopy.Size = new System.Drawing.Size(172, 31);
            this.buttonClipCopy.TabIndex = 10;
            this.buttonClipCopy.Text = "フォント名をクリップボードへコピー";
            this.toolTip.SetToolTip(this.buttonClipCopy, "クリップボードへフォント名をコピーします");
            this.buttonClipCopy.UseVisualStyleBackColor = true;
            this.buttonClipCopy.Click += new System.EventHandler(this.buttonClipCopy_Click);
            // 
            // checkBold
            // 
            this.checkBold.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBold.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBold.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkBold.Location = new System.Drawing.Point(133, 18);
            this.checkBold.Name = "checkBold";
            this.checkBold.Size = new System.Drawing.Size(39, 20);
            this.checkBold.TabIndex = 2;
            this.checkBold.Text = "太字";
            this.checkBold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.checkBold, "太字で表示します");
            this.checkBold.UseVisualStyleBackColor = true;
            this.checkBold.CheckedChanged += new System.EventHandler(this.checkBold_CheckedChanged);
            // 
            // checkItalic
            // 
            this.checkItalic.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkItalic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkItalic.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkItalic.Location = new System.Drawing.Point(174, 18);
            this.checkItalic.Name = "checkItalic";
            this.checkItalic.Size = new System.Drawing.Size(39, 20);
            this.checkItalic.TabIndex = 3;
            this.checkItalic.Text = "斜体";
            this.checkItalic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.checkItalic, "斜体で表示します");
            this.checkItalic.UseVisualStyleBackColor = true;
            this.checkItalic.CheckedChanged += new System.EventHandler(this.checkItalic_CheckedChanged);
            // 
            // comboSize
            // 
            this.comboSize.FormatString = "N0";
            this.comboSize.FormattingEnabled = true;
            this.comboSize.Items.AddRange(new object[] {
            "14",
            "16",
            "18",
            "20",
            "24",
            "28",
            "30",
            "32",
            "48",
            "64",
            "100",
            "150",
            "200",
            "300"});
            this.comboSize.Location = new System.Drawing.Point(50, 18);
            this.comboSize.MaxLength = 3;
            this.comboSize.Name = "comboSize";
            this.comboSize.Size = new System.Drawing.Size(59, 20);
            this.comboSize.TabIndex = 1;
            this.comboSize.Text = "32";
            this.toolTip.SetToolTip(this.comboSize, "フォントサイズを指定して下さい");
            this.comboSize.SelectedIndexChanged += new System.EventHandler(this.comboSize_SelectedIndexChanged);
            this.comboSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboSize_KeyPress);
            this.comboSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboSize_KeyDown);
            this.comboSize.TextUpdate += new System.EventHandler(this.comboSize_TextUpdate);
            // 
            // buttonRedraw
            // 
            this.buttonRedraw.Location = new System.Drawing.Point(318, 143);
            this.buttonRedraw.Name = "buttonRedraw";
            this.buttonRedraw.Size = new System.Drawing.Size(50, 30);
            this.buttonRedraw.TabIndex = 2;
            this.buttonRedraw.Text = "再描画";
            this.toolTip.SetToolTip(this.buttonRedraw, "文字を再描画します");
            this.buttonRedraw.UseVisualStyleBackColor = true;
            this.buttonRedraw.Click += new System.EventHandler(this.buttonRedraw_Click);
            // 
            // textText
            // 
            this.textText.Location = new System.Drawing.Point(11, 18);
            this.textText.MaxLength = 100;
            this.textText.Name = "textText";
            this.textText.Size = new System.Drawing.Size(201, 19);
            this.textText.TabIndex = 1;
            this.textText.Text = "12AaBbCcあい漢字";
            this.toolTip.SetToolTip(this.textText, "描画する文字を入力して下さい");
            this.textText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textText_KeyDown);
            this.textText.ModifiedChanged += new System.EventHandler(this.textText_ModifiedChanged);
            // 
            // buttonColorReset
            // 
            this.buttonColorReset.Location = new System.Drawing.Point(163, 15);
            this.buttonColorReset.Name = "buttonColorReset";
            this.buttonColorReset.Size = new System.Drawing.Size(50, 30);
            this.buttonColorReset.TabIndex = 3;
            this.buttonColorReset.Text = "リセット";
            this.toolTip.SetToolTip(this.buttonColorReset, "色指定を初期値に戻します");
            this.buttonColorReset.UseVisualStyleBackColor = true;
            this.buttonColorReset.Click += new System.EventHandler(this.buttonColorReset_Click);
            // 
            // buttonBackColor
            // 
            this.buttonBackColor.Location = new System.Drawing.Point(110, 15);
            this.buttonBackColor.Name = "buttonBackColor";
            this.buttonBackColor.Size = new System.Drawing.Size(44, 30);
            this.buttonBackColor.TabIndex = 2;
            this.buttonBackColor.Text = "背景";
            this.toolTip.SetToolTip(this.buttonBackColor, "背景の色を選択します");
            this.buttonBackColor.UseVisualStyleBackColor = true;
            this.buttonBackColor.Click += new System.EventHandler(this.buttonBackColor_Click);
            // 
            // buttonTextColor
            // 
            this.buttonTextColor.Location = new System.Drawing.Point(63, 15);
            this.buttonTextColor.Name = "buttonTextColor";
            this.buttonTextColor.Size = new System.Drawing.Size(44, 30);
            this.buttonTextColor.TabIndex = 1;
            this.buttonTextColor.Text = "文字";
            this.toolTip.SetToolTip(this.buttonTextColor, "文字の色を選択します");
            this.buttonTextColor.UseVisualStyleBackColor = true;
            this.buttonTextColor.Click += new System.EventHandler(this.buttonTextColor_Click);
            // 
            // checkTrans
            // 
            this.checkTrans.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkTrans.AutoSize = true;
            this.checkTrans.Location = new System.Drawing.Point(322, 16);
            this.checkTrans.Name = "checkTrans";
            this.checkTrans.Size = new System.Drawing.Size(99, 16);
            this.checkTrans.TabIndex = 9;
            this.checkTrans.Text = "透過(PNG,GIF)";
            this.toolTip.SetToolTip(this.checkTrans, "PNG,GIFの場合は背景を透過します");
            this.checkTrans.UseVisualStyleBackColor = true;
            // 
            // checkSplit
            // 
            this.checkSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkSplit.AutoSize = true;
            this.checkSplit.Location = new System.Drawing.Point(177, 16);
            this.checkSplit.Name = "checkSplit";
            this.checkSplit.Size = new System.Drawing.Size(139, 16);
            this.checkSplit.TabIndex = 9;
            this.checkSplit.Text = "文字ごとのファイルを作る";
            this.toolTip.SetToolTip(this.checkSplit, "１文字ごとのファイルを作成します");
            this.checkSplit.UseVisualStyleBackColor = true;
            // 
            // panelBase
            // 
            this.panelBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBase.Controls.Add(this.panelImage);
            this.panelBase.Controls.Add(this.panelMain);
            this.panelBase.Controls.Add(this.panelList);
            this.panelBase.Controls.Add(this.panelBottom);
            this.panelBase.Controls.Add(this.panelTop);
            this.panelBase.Location = new System.Drawing.Point(3, 0);
            this.panelBase.Name = "panelBase";
            this.panelBase.Size = new System.Drawing.Size(557, 328);
            this.panelBase.TabIndex = 0;
            // 
            // panelImage
            // 
            this.panelImage.BackColor = System.Drawing.SystemColors.Control;
            this.panelImage.Controls.Add(this.panelScroll);
            this.panelImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelImage.Location = new System.Drawing.Point(186, 203);
            this.panelImage.Name = "panelImage";
            this.panelImage.Size = new System.Drawing.Size(371, 83);
            this.panelImage.TabIndex = 7;
            // 
            // panelScroll
            // 
            this.panelScroll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelScroll.AutoScroll = true;
            this.panelScroll.AutoScrollMargin = new System.Drawing.Size(3, 3);
            this.panelScroll.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelScroll.Controls.Add(this.labelMessage);
            this.panelScroll.Controls.Add(this.pictureBox);
            this.panelScroll.Location = new System.Drawing.Point(7, 0);
            this.panelScroll.Name = "panelScroll";
            this.panelScroll.Size = new System.Drawing.Size(361, 83);
            this.panelScroll.TabIndex = 0;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelMessage.ForeColor = System.Drawing.Color.Red;
            this.labelMessage.Location = new System.Drawing.Point(6, 6);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(64, 12);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "Messsage";
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.White;
            this.pictureBox.Location = new System.Drawing.Point(3, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(244, 64);
            this.pictureBox.TabIndex = 9;
            this.pictureBox.TabStop = false;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.groupStatus);
            this.panelMain.Controls.Add(this.groupAttribute);
            this.panelMain.Controls.Add(this.buttonRedraw);
            this.panelMain.Controls.Add(this.groupText);
            this.panelMain.Controls.Add(this.groupColor);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMain.Location = new System.Drawing.Point(186, 22);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(371, 181);
            this.panelMain.TabIndex = 6;
            // 
            // groupStatus
            // 
            this.groupStatus.Controls.Add(this.labelHFile);
            this.groupStatus.Controls.Add(this.labelHSize);
            this.groupStatus.Controls.Add(this.labelWFile);
            this.groupStatus.Controls.Add(this.labelWSize);
            this.groupStatus.Controls.Add(this.label2);
            this.groupStatus.Controls.Add(this.label1);
            this.groupStatus.Controls.Add(this.labelH);
            this.groupStatus.Controls.Add(this.labelW);
            this.groupStatus.Location = new System.Drawing.Point(234, 6);
            this.groupStatus.Name = "groupStatus";
            this.groupStatus.Size = new System.Drawing.Size(135, 131);
            this.groupStatus.TabIndex = 5;
            this.groupStatus.TabStop = false;
            this.groupStatus.Text = "ステータス";
            // 
            // labelHFile
            // 
            this.labelHFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelHFile.Location = new System.Drawing.Point(66, 99);
            this.labelHFile.Name = "labelHFile";
            this.labelHFile.Size = new System.Drawing.Size(56, 20);
            this.labelHFile.TabIndex = 0;
            this.labelHFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelHSize
            // 
            this.labelHSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelHSize.Location = new System.Drawing.Point(66, 42);
            this.labelHSize.Name = "labelHSize";
            this.labelHSize.Size = new System.Drawing.Size(56, 20);
            this.labelHSize.TabIndex = 0;
            this.labelHSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelWFile
            // 
            this.labelWFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelWFile.Location = new System.Drawing.Point(66, 74);
            this.labelWFile.Name = "labelWFile";
            this.labelWFile.Size = new System.Drawing.Size(56, 20);
            this.labelWFile.TabIndex = 0;
            this.labelWFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelWSize
            // 
            this.labelWSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelWSize.Location = new System.Drawing.Point(66, 17);
            this.labelWSize.Name = "labelWSize";
            this.labelWSize.Size = new System.Drawing.Size(56, 20);
            this.labelWSize.TabIndex = 0;
            this.labelWSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "出力(縦)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "出力(横)";
            // 
            // labelH
            // 
            this.labelH.AutoSize = true;
            this.labelH.Location = new System.Drawing.Point(11, 46);
            this.labelH.Name = "labelH";
            this.labelH.Size = new System.Drawing.Size(49, 12);
            this.labelH.TabIndex = 0;
            this.labelH.Text = "表示(縦)";
            // 
            // labelW
            // 
            this.labelW.AutoSize = true;
            this.labelW.Location = new System.Drawing.Point(11, 21);
            this.labelW.Name = "labelW";
            this.labelW.Size = new System.Drawing.Size(49, 12);
            this.labelW.TabIndex = 0;
            this.labelW.Text = "表示(横)";
            // 
            // groupAttribute
            // 
            this.groupAttribute.Controls.Add(this.checkBold);
            this.groupAttribute.Controls.Add(this.checkItalic);
            this.groupAttribute.Controls.Add(this.labelSize);
            this.groupAttribute.Controls.Add(this.comboSize);
            this.groupAttribute.Location = new System.Drawing.Point(6, 6);
            this.groupAttribute.Name = "groupAttribute";
            this.groupAttribute.Size = new System.Drawing.Size(222, 53);
            this.groupAttribute.TabIndex = 2;
            this.groupAttribute.TabStop = false;
            this.groupAttribute.Text = "属性";
            // 
            // labelSize
            // 
            this.labelSize.AutoSize = true;
            this.labelSize.Location = new System.Drawing.Point(10, 21);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(34, 12);
            this.labelSize.TabIndex = 5;
            this.labelSize.Text = "サイズ";
            // 
            // groupText
            // 
            this.groupText.Controls.Add(this.textText);
            this.groupText.Location = new System.Drawing.Point(7, 123);
            this.groupText.Name = "groupText";
            this.groupText.Size = new System.Drawing.Size(221, 50);
            this.groupText.TabIndex = 4;
            this.groupText.TabStop = false;
            this.groupText.Text = "文字";
            // 
            // groupColor
            // 
            this.groupColor.Controls.Add(this.labelColor);
            this.groupColor.Controls.Add(this.buttonColorReset);
            this.groupColor.Controls.Add(this.buttonBackColor);
            this.groupColor.Controls.Add(this.buttonTextColor);
            this.groupColor.Location = new System.Drawing.Point(6, 65);
            this.groupColor.Name = "groupColor";
            this.groupColor.Size = new System.Drawing.Size(222, 52);
            this.groupColor.TabIndex = 3;
            this.groupColor.TabStop = false;
            this.groupColor.Text = "色指定";
            // 
            // labelColor
            // 
            this.labelColor.BackColor = System.Drawing.Color.White;
            this.labelColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelColor.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelColor.ForeColor = System.Drawing.Color.Black;
            this.labelColor.Location = new System.Drawing.Point(12, 15);
            this.labelColor.Name = "labelColor";
            this.labelColor.Size = new System.Drawing.Size(45, 29);
            this.labelColor.TabIndex = 8;
            this.labelColor.Text = "文字";
            this.labelColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelList
            // 
            this.panelList.Controls.Add(this.buttonClipCopy);
            this.panelList.Controls.Add(this.listFont);
            this.panelList.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelList.Location = new System.Drawing.Point(0, 22);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(186, 264);
            this.panelList.TabIndex = 5;
            // 
            // listFont
            // 
            this.listFont.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listFont.FormattingEnabled = true;
            this.listFont.HorizontalScrollbar = true;
            this.listFont.ItemHeight = 12;
            this.listFont.Location = new System.Drawing.Point(8, 6);
            this.listFont.Margin = new System.Windows.Forms.Padding(0);
            this.listFont.Name = "listFont";
            this.listFont.Size = new System.Drawing.Size(172, 220);
            this.listFont.TabIndex = 1;
            this.listFont.SelectedIndexChanged += new System.EventHandler(this.listFont_SelectedIndexChanged);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.checkTrans);
            this.panelBottom.Controls.Add(this.checkSplit);
            this.panelBottom.Controls.Add(this.comboZoom);
            this.panelBottom.Controls.Add(this.labeZoom);
            this.panelBottom.Controls.Add(this.buttonExit);
            this.panelBottom.Controls.Add(this.buttonSave);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 286);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(557, 42);
            this.panelBottom.TabIndex = 4;
            // 
            // labeZoom
            // 
            this.labeZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labeZoom.AutoSize = true;
            this.labeZoom.Location = new System.Drawing.Point(91, 17);
            this.labeZoom.Name = "labeZoom";
            this.labeZoom.Size = new System.Drawing.Size(29, 12);
            this.labeZoom.TabIndex = 8;
            this.labeZoom.Text = "倍率";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelComment);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(557, 22);
            this.panelTop.TabIndex = 3;
            // 
            // labelComment
            // 
            this.labelComment.AutoSize = true;
            this.labelComment.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelComment.Location = new System.Drawing.Point(6, 7);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(243, 12);
            this.labelComment.TabIndex = 0;
            this.labelComment.Text = "文字フォントをイメージファイルとして保存します";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(566, 333);
            this.Controls.Add(this.panelBase);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(574, 360);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FontImage";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.panelBase.ResumeLayout(false);
            this.panelImage.ResumeLayout(false);
            this.panelScroll.ResumeLayout(false);
            this.panelScroll.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.groupStatus.ResumeLayout(false);
            this.groupStatus.PerformLayout();
            this.groupAttribute.ResumeLayout(false);
            this.groupAttribute.PerformLayout();
            this.groupText.ResumeLayout(false);
            this.groupText.PerformLayout();
            this.groupColor.ResumeLayout(false);
            this.panelList.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#region フォーム イベント
		/// <summary>
		///  初期化時の処理
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e) {
			// 親フォームの位置復帰
			XmlLocation.LoadLocation(this);

		#region フォント名の初期化
			// Any failure while listing fonts is swallowed, so the form still opens, possibly with
			// an empty list.
			try {
				// 作成できるフォント名を取得
				listFont.Items.Clear();
				FontFamily[] list = FontUtil.FontFamilyArray;
				for(int i = 0; i < list.Length; i++){
					// Only names are stored, so all later selection compares plain strings.
					listFont.Items.Add(list[i].Name);
				}
				if (listFont.Items.Count > 0) {
					// Selecting index 0 fires listFont_SelectedIndexChanged, which already draws
					// once.
					listFont.SelectedIndex = 0;
				}
				// Then tries to select the UI font used by labelComment, so that font is
				// preselected when it is in the list.
				listFont.SelectedItem=labelComment.Font.Name;
			} catch (Exception){
			}
		#endregion

		#region 保存していた情報の取得
			// The result is ignored; if loading fails, setting keeps its defaults and the guards
			// below leave the controls as designed.
			ReadSetting();
			if(setting.strFontName != null && setting.strFontName.Length > 0 ){
				listFont.SelectedItem=setting.strFontName;
			}
			// A size of 0 means nothing usable was stored, including text that ReadSetting could
			// not parse.
			if(setting.nFontSize > 0){
				comboSize.Text=setting.nFontSize.ToString();
			}
			checkBold.Checked=setting.bFontBold;
			checkItalic.Checked=setting.bFontItalic;
			// Both colors being 0 is treated as no stored colors; if either is nonzero, both are
			// applied.
			if (setting.nFontColor != 0 || setting.nBackColor != 0) {
				labelColor.ForeColor = Color.FromArgb(setting.nFontColor);
				labelColor.BackColor = Color.FromArgb(setting.nBackColor);
			}
			if(setting.strDirectory != null && setting.strDirectory.Length > 0 ){
				// strInitialDirectory is static and becomes the save dialog's starting folder.
				strInitialDirectory=setting.strDirectory;
			}
			initialFilter=setting.nFilter;
		#endregion

			// The setters above may already have triggered redraws through their change events;
			// this call ensures at least one with the final state.
			DrawPicture();
		}

		/// <summary>
		///  終了時の処理
		/// </summary>
		private void MainForm_FormClosed(object sender, FormClosedEventArgs e) {
			// The window position is written through its own XmlSetting instance before the rest
			// of the settings are written.
			XmlLocation.SaveLocation(this);
			//終了時の処理
			if(listFont.SelectedIndex >= 0){
				setting.strFontName = listFont.SelectedItem.ToString();
			}
			int size;
			// Unparsable or empty size text is stored as the designer size, for example 32.
			if (int.TryParse(comboSize.Text, out size)) {
				setting.nFontSize=size;
			} else {
				setting.nFontSize=defaultFontSize;
			}
			setting.bFontBold = checkBold.Checked;
			setting.bFontItalic = checkItalic.Checked;
			// Stored as signed ARGB integers and turned back with Color.FromArgb in Load.
			setting.nFontColor = labelColor.ForeColor.ToArgb();
			setting.nBackColor = labelColor.BackColor.ToArgb();
			setting.strDirectory = strInitialDirectory;
			// Remembers the last filter type accepted in buttonSave_Click.
			setting.nFilter = initialFilter;
			WriteSetting();
		}
		#endregion

		#region ボタン処理
		/// <summary>
		///  終了
		/// </summary>
		private void buttonExit_Click(object sender, EventArgs e) {
			// Close raises FormClosed, which saves the settings.
			Close();
		}

		/// <summary>
		///  再描画
		/// </summary>
		private void buttonRedraw_Click(object sender, EventArgs e) {
			DrawPicture();
		}
		#endregion

		#region コンボボックス処理
		/// <summary>
		///  コンボボックス選択時の処理（画像描画処理へ）
		/// </summary>
		private void listFont_SelectedIndexChanged(object sender, EventArgs e) {
			// Font changes redraw immediately.
			DrawPicture();
		}

		/// <summary>
		///  コンボボックス選択時の処理（画像描画処理へ）
		/// </summary>
		private void comboSize_SelectedIndexChanged(object sender, EventArgs e) {
			DrawPicture();
		}

		/// <summary>
		///  コンボボックス内テキスト変更時の処理（画像描画処理へ）
		/// </summary>
		private void comboSize_TextUpdate(object sender, EventArgs e) {
			// Also wired to comboZoom.TextUpdate in InitializeComponent, so typing a zoom runs a
			// full redraw, which recomputes the file-size labels too.
			DrawPicture();
		}

		/// <summary>
		///  キーイベント（数字のみ入力可）
		/// </summary>
		private void comboSize_KeyPress(object sender, KeyPressEventArgs e) {
			//BackSpace 及び Enter 以外で 0 - 9 以外なら無効
			if (e.KeyChar == 8) return;
			// Backspace (KeyChar 8) and Enter pass; any other character outside '0'..'9', such as
			// '-' or '.', is marked handled and not inserted.
			if (e.KeyChar == '\r') return;
			if(e.KeyChar < '0' || e.KeyChar > '9' ){
				e.Handled=true;
			}
		}

		/// <summary>
		///  キーイベント
		/// </summary>
		private void comboSize_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
		}
		#endregion

		/// <summary>
		///  コンボボックス内テキスト変更時の処理
		/// </summary>
		private void comboZoom_TextUpdate(object sender, EventArgs e) {
			// Cleared first so that a non-numeric zoom leaves them blank instead of stale.
			labelWFile.Text = "";
			labelHFile.Text = "";
			int i;
			if (!int.TryParse(comboZoom.Text, out i)) {
				return;
			}
			int x;
			if (int.TryParse(labelWSize.Text, out x)) {
				// A preview width of 120 at zoom 3 shows 360; this value comes from the preview
				// size, while SaveImage measures its own bitmap at the scaled font size.
				labelWFile.Text = (x * i).ToString();
			}
			int y;
			if (int.TryParse(labelHSize.Text, out y)) {
				labelHFile.Text = (y * i).ToString();
			}
		}

		/// <summary>
		///  コンボボックス選択時の処理
		/// </summary>
		private void comboZoom_SelectedIndexChanged(object sender, EventArgs e) {
			// Picking a zoom from the list reuses the text-update calculation.
			comboZoom_TextUpdate(sender, e);
		}

		/// <summary>
		///  キーイベント（数字のみ入力可）
		/// </summary>
		private void comboZoom_KeyPress(object sender, KeyPressEventArgs e) {
			//BackSpace 及び Enter 以外で 0 - 9 以外なら無効
			if (e.KeyChar == 8) return;
			// Same digit-only filter as comboSize_KeyPress.
			if (e.KeyChar == '\r') return;
			if(e.KeyChar < '0' || e.KeyChar > '9' ){
				e.Handled=true;
			}
		}

		/// <summary>
		///  テキスト変更の処理
		/// </summary>
		private void textText_ModifiedChanged(object sender, EventArgs e) {
			// ModifiedChanged fires only when Modified flips; resetting it to false lets the next
			// edit flip it again, otherwise only the first edit would redraw.
			DrawPicture();
			textText.Modified = false;
		}

		/// <summary>
		///  キーイベント
		/// </summary>
		private void textText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
		}

		/// <summary>
		///  チェック処理
		/// </summary>
		private void checkBold_CheckedChanged(object sender, EventArgs e) {
			// Style toggles redraw at once.
			DrawPicture();
		}

		/// <summary>
		///  チェック処理
		/// </summary>
		private void checkItalic_CheckedChanged(object sender, EventArgs e) {
			DrawPicture();
		}

		#region 色関係
		/// <summary>
		///  クリア
		/// </summary>
		private void buttonColorReset_Click(object sender, EventArgs e) {
			// Back to the colors captured in the constructor.
			labelColor.ForeColor = defaultForeColor;
			labelColor.BackColor = defaultBackColor;
			DrawPicture();
		}

		/// <summary>
		///  文字色の変更
		/// </summary>
		private void buttonTextColor_Click(object sender, EventArgs e) {
			Color color = labelColor.ForeColor;
			// The color changes and the preview redraws only if the dialog returns OK.
			if (SelectColor(ref color)) {
				labelColor.ForeColor = color;
				DrawPicture();
			}
		}

		/// <summary>
		///  背景色の変更
		/// </summary>
		private void buttonBackColor_Click(object sender, EventArgs e) {
			Color color = labelColor.BackColor;
			if (SelectColor(ref color)) {
				labelColor.BackColor = color;
				DrawPicture();
			}
		}
		#endregion

		#region ファイル保存
		/// <summary>
		///  ファイル保存
		/// </summary>
		private void buttonSave_Click(object sender, EventArgs e) {
			string message;
			// On failure InputCheck has already disabled Save and focused the offending control.
			if (!InputCheck(out message)) {
				MessageForm.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Trimmed, so leading and trailing spaces are neither drawn nor split into files.
			string text = textText.Text.Trim();
			if (comboZoom.Text == null || comboZoom.Text.Length == 0) {
				MessageForm.Show(this, "保存倍率を指定して下さい。", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				comboZoom.Focus();
				return;
			}
			int zoom;
			// MaxLength 3 limits typed zoom values to at most three digits.
			if (!int.TryParse(comboZoom.Text, out zoom)) {
				MessageForm.Show(this, "保存倍率を正しく指定して下さい。", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				comboZoom.Focus();
				return;
			}
			SaveFileDialog filedialog = new SaveFileDialog();
			DialogResult res = DialogResult.Cancel;

			//保存ファイル選択
			string strFilter = "BMP(*.bmp)|*.bmp|GIF(*.gif)|*.gif|PNG(*.png)|*.png|Tiff(*.tif;*.tiff)|*.tif;*.tiff|JPEG(*.jpg;*.jpeg)|*.jpg;*.jpeg";
			filedialog.Filter  = strFilter;
			filedialog.RestoreDirectory = true;
			filedialog.AddExtension = true;
			filedialog.CheckPathExists = true;
			// Converts the stored zero-based index to the dialog's one-based FilterIndex.
			filedialog.FilterIndex = initialFilter + 1;
			filedialog.InitialDirectory = strInitialDirectory;
			res = filedialog.ShowDialog(this);
			//キャンセルの確認
			if (res != DialogResult.OK) {
				// Cancel leaves the directory and filter unchanged.
				filedialog.Dispose();
				return;
			}

			//ディレクトリの再取得
			strInitialDirectory = Path.GetDirectoryName(filedialog.FileName);
			//選択ファイルの取得
			string file=filedialog.FileName;
			filedialog.Dispose();

			//対応した拡張子を取得
			string ext=Path.GetExtension(file).ToUpper();
			// Linear search of strExtList; "logo.png" gives ".PNG" and matches, while a name with
			// an unlisted extension is rejected.
			bool flg=false;
			for(int i=0;i<strExtList.Length;i++){
				if(ext==strExtList[i]){
					flg=true;
					break;
				}
			}
			if(!flg){
				MessageForm.Show(this, "対応していないファイル形式です", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			//選択形式の保存
			initialFilter=filedialog.FilterIndex-1;

			//指定ファイルを作成
			SaveImage( file, text, zoom );

			//１文字ごとに分割して出力
			if (checkSplit.Checked) {
				//ファイルパスの作成
				string path=Path.GetDirectoryName(file);
				// Split files go next to the main file and use its base name and extension.
				string name=Path.GetFileNameWithoutExtension(file);
				// ToCharArray yields UTF-16 code units, and each one becomes its own file, spaces
				// inside the text included.
				char[] chars=text.ToCharArray();
				//書式形式を作る
				int length=chars.Length;
				string strCount=length.ToString();
				// The width of the counter equals the digit count of the length: 3 characters give
				// "({0:D1})" and "name(1).png", 12 give "({0:D2})" and "name(01).png".
				string strFormat="({0:D"+strCount.Length.ToString()+"})";
				//ファイル作成
				for (int i = 0; i < chars.Length; i++) {
					string f= Path.Combine(path, name + string.Format(strFormat, i + 1) + Path.GetExtension(file));
					// Each character is saved at the same zoom; a failure shows SaveImage's own
					// error box and the loop continues.
					SaveImage( f, chars[i].ToString(), zoom );
				}
			}
		}

		/// <summary>
		///  クリップボードへコピー
		/// </summary>
		private void buttonClipCopy_Click(object sender, EventArgs e) {
			try{
				// With nothing selected, SelectedItem is null, the ToString call throws, and the
				// catch swallows it, so nothing is copied.
				Clipboard.SetText(listFont.SelectedItem.ToString());
			} catch {
			}
		}
		#endregion

		#region ファンクション
		/// <summary>
		///  メッセージ表示消去
		/// </summary>
		private void ClearMesssage() {
			// Hides the error text and shows the preview again.
			labelMessage.Visible = false;
			labelMessage.Text="";
			pictureBox.Visible = true;
		}

		/// <summary>
		///  メッセージ表示
		/// </summary>
		private void SetMessage(string text) {
			// Shows the error text in place of the preview; the image itself stays in the picture
			// box.
			labelMessage.Visible = true;
			labelMessage.Text = text;
			pictureBox.Visible = false;
		}

		/// <summary>
		///  色選択
		/// </summary>
		private bool SelectColor(ref Color color) {
			// The dialog is disposed on both the cancel path and the OK path.
			ColorDialogEx colorDialog = new ColorDialogEx();	
			colorDialog.StartPosition = FormStartPosition.CenterParent;
			DialogResult dlgRes = DialogResult.Cancel;

			colorDialog.Color = color;
			dlgRes = colorDialog.ShowDialog(this);
			if (dlgRes != DialogResult.OK) {
				colorDialog.Dispose();
				return false;
			}
			// Set the resulting values from the 
			// Color dialog box.
			color = colorDialog.Color;
			// color is only written on OK, so callers can test the return value and ignore color
			// otherwise.
			colorDialog.Dispose();
			return true;
		}

		/// <summary>
		///  保存可能・不可能の処理
		/// </summary>
		/// <param name="flag">フラグ</param>
		private void SaveEnable(bool flag) {
			// Called with false by every failed check or draw, and with true only after a
			// successful draw.
			buttonSave.Enabled = flag;
		}

		/// <summary>
		///  各種入力のチェック
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>
		///    true: OK
		///    false: NG </returns>
		private bool InputCheck(out string message) {
			// Checks run in order (text, font, size), and the first failure sets the message and
			// stops; a size of 0 still passes because only parsing is checked.
			message = "";
			string text = textText.Text.Trim();
			if (text == null || text.Length == 0) {
				message= "テキストが未入力です。";
				SaveEnable(false);
				textText.Focus();
				return false;
			}
			int selfont = listFont.SelectedIndex;
			if (selfont < 0) {
				message = "フォントが未選択です。";
				SaveEnable(false);
				listFont.Focus();
				return false;
			}
			if (comboSize.Text == null || comboSize.Text.Length==0) {
				message = "サイズを指定して下さい。";
				SaveEnable(false);
				comboSize.Focus();
				return false;
			}
			int size;
			if (!int.TryParse(comboSize.Text, out size)) {
				message = "サイズを正しく指定して下さい。";
				SaveEnable(false);
				comboSize.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		///  画像を描画
		/// </summary>
		private void DrawPicture() {
			// Cleared first so every early return leaves blank size labels.
			labelWSize.Text = "";
			labelHSize.Text = "";
			labelWFile.Text = "";
			labelHFile.Text = "";

			//未入力チェック
			string message;
			// The message replaces the preview; the old image is not cleared here.
			if (!InputCheck(out message)) {
				SetMessage(message);
				return;
			}

			//テキスト取得
			string text = textText.Text.Trim();
			//フォント指定
			if (listFont.SelectedIndex < 0) {
				// Repeats InputCheck's guards before reading the selection and size.
				return;
			}
			//フォント取得
			string namFont = listFont.SelectedItem.ToString();
			//フォントサイズ取得
			int size;
			if (!int.TryParse(comboSize.Text, out size)) {
				return;
			}

			//エラー消去
			ClearMesssage();

			//フォントファミリ検索
			FontFamily family = FontUtil.SearchFontFamily(namFont);
			//フォントファミリからのフォント作成
			if (family != null) {
				// ArgumentException gets its own prefix line; new Bitmap, for one, raises it for a
				// zero width or height.
				try {
					//フォント作成
					Font font = FontUtil.CreateFont(family.Name, size, checkItalic.Checked, checkBold.Checked);
					//フォントサイズ取得
					Size drawsize = FontUtil.GetDrawingSize(pictureBox, font, text);
					labelWSize.Text = drawsize.Width.ToString();
					labelHSize.Text = drawsize.Height.ToString();
					int zoom;
					if (int.TryParse(comboZoom.Text, out zoom)) {
						labelWFile.Text = (drawsize.Width * zoom).ToString();
						labelHFile.Text = (drawsize.Height * zoom).ToString();
					}

					//画像用イメージ作成
					Bitmap bmp = new Bitmap(drawsize.Width ,drawsize.Height);
					Graphics g = Graphics.FromImage(bmp);
					// No smoothing and one bit per pixel, so every pixel is exactly the text or
					// background color; this keeps the background a single color that transparent
					// PNG/GIF saving can key on.
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;           //スムージング（なし）
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;//モノクロビットマップ
					// The whole bitmap starts as the background color.
					g.Clear(labelColor.BackColor);
					// 文字色・背景色を作成
					Brush brush = new SolidBrush(labelColor.ForeColor);
					// 画像の描画
					try {
						// Text is drawn at the origin of a bitmap sized by GetDrawingSize for the
						// same font and text.
						g.DrawString(text, font, brush, 0, 0);
					} finally {
						if(brush != null) brush.Dispose();
					}
					//後始末
					g.Dispose();
					font.Dispose();

					// コントロールへ描画（前のイメージは解放する）
					Image old = pictureBox.Image;
					// The new image is assigned before the old one is disposed, so the control
					// never holds a disposed image.
					pictureBox.Size = drawsize;
					pictureBox.Image = bmp;
					if (old != null) old.Dispose();
					pictureBox.Refresh();

					// Save becomes available only after a preview renders without error.
					SaveEnable(true);
				} catch (ArgumentException ex) {
					// Clears the preview after a failed render so a stale image is not shown.
					pictureBox.Image = null;
					pictureBox.Refresh();
					SetMessage("対応していない属性です。\r\n" + ex.Message);
					SaveEnable(false);
				} catch (Exception ex) {
					pictureBox.Image = null;
					pictureBox.Refresh();
					SetMessage(ex.Message);
					SaveEnable(false);
				}
			} else {
				// SearchFontFamily returned null for the selected name.
				pictureBox.Image = null;
				pictureBox.Refresh();
				SetMessage("対応していないフォントです。");
				SaveEnable(false);
			}
		}

		/// <summary>
		///  イメージの保存
		/// </summary>
		/// <param name="file">ファイル名（フルパス指定ができます）</param>
		/// <param name="text">テキスト</param>
		/// <param name="zoom">倍率取得</param>
		private void SaveImage(string file, string text, int zoom) {
			//フォント指定
			int selfont=listFont.SelectedIndex;
			// Guards are repeated because this is also called once per split character.
			if (selfont < 0) {
				return;
			}
			//フォント取得
			string namFont = listFont.SelectedItem.ToString();
			//フォントサイズ取得
			int size;
			if (!int.TryParse(comboSize.Text, out size)) {
				return;
			}
			// Zoom scales the font size, not the pixels: 32 at zoom 3 draws with size 96, so
			// glyphs are rendered anew instead of enlarged.
			size *= zoom;

			//フォントファミリ検索
			FontFamily family = FontUtil.SearchFontFamily(namFont);
			//フォントファミリからのフォント作成
			if (family != null) {
				try {
					// Shows the wait cursor; both the success path and the catch end it.
					wait.Start();
					//フォント作成
					Font font = FontUtil.CreateFont(family.Name, size, checkItalic.Checked, checkBold.Checked);
					//フォントサイズ取得
					Size drawsize = FontUtil.GetDrawingSize(pictureBox, font, text);

					//指定パスへ保存
					Bitmap bmp = ImgFile.CreateBitmap(drawsize.Width,drawsize.Height);
					// Same single-color drawing setup as DrawPicture, so the preview and the saved
					// file match apart from scale.
					Graphics g = Graphics.FromImage(bmp);
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;           //スムージング（なし）
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;//モノクロビットマップ
					g.Clear(labelColor.BackColor);
					// The brush is disposed even if DrawString throws.
					using (Brush brush = new SolidBrush(labelColor.ForeColor)) {
						//文字色・背景色を作成
						g.DrawString(text, font, brush, 0, 0);
					}
					//後始末
					g.Dispose();
					font.Dispose();
					// The bitmap is disposed after saving, and also when a save call throws.
					using (bmp) {
						//画像ファイルの保存
						ImageFormat format = ImgFile.WhatImageFormat(file);
						// A null format raises an exception that the catch below turns into the
						// generic failure message.
						if (format == null) {
							throw new Exception("未対応の形式です");
						} else if (format.Equals(ImageFormat.Jpeg)) {
							ImgFile.SaveImageJpeg(file, bmp, 95);
						} else if (format.Equals(ImageFormat.Png)) {
							//背景を消去する場合
							if (checkTrans.Checked) {
								//背景の色を指定
								ImgFile.SaveImagePng(file, bmp, labelColor.BackColor);
							} else {
								//通常保存
								ImgFile.SaveImagePng(file, bmp);
							}
						} else if (format.Equals(ImageFormat.Gif)) {
							//背景を消去する場合
							if (checkTrans.Checked) {
								//背景の色を指定
								ImgFile.SaveImageGif(file, bmp, labelColor.BackColor);
							} else {
								//通常保存
								ImgFile.SaveImageGif(file, bmp);
							}
						} else {
							// BMP and TIFF, along with any other recognized format, fall through
							// to the generic save.
							ImgFile.SaveImage(file, bmp);
						}
						// Ends the wait cursor on the success path.
						wait.End();
					}
				} catch (Exception) {
					// Every exception, including write errors, becomes one generic message and is
					// not rethrown.
					wait.End();
					MessageForm.Show(this, "ファイル保存に失敗しました", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			} else {
				// The selected name no longer resolves to a font family.
				MessageForm.Show(this, "対応していないフォントです", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#region XML設定読み書き
		/// <summary>
		///  設定情報の読み込み
		/// </summary>
		/// <returns>
		///    true: 成功
		///    false: 失敗 </returns>
		private bool ReadSetting() {
			// If loading fails, this returns false and setting keeps its struct defaults.
			XmlSetting xml=new XmlSetting();
			if (!xml.Load()) {
				return false;
			}
			//フォント名
			string font =xml.GetString(SettingStruct.nodeFontName);
			// A missing font name falls back to labelComment's font name, so the check below
			// passes whenever that name is non-empty.
			if( font == null || font.Length == 0 ){ font=labelComment.Font.Name; }
			if (font != null && font.Length > 0) {
				setting.strFontName=font;
			}
			//フォントサイズ
			int fsize=defaultFontSize;
			string strfsize=xml.GetString(SettingStruct.nodeFontSize);
			if (strfsize != null && strfsize.Length > 0) {
				// int.TryParse sets fsize to 0 on failure, so stored text "abc" becomes 0, which
				// Load treats as no saved size.
				int.TryParse(strfsize, out fsize);
			}
			setting.nFontSize = fsize;
			//フォント太字
			int bold=0;
			string strbold=xml.GetString(SettingStruct.nodeFontBold);
			if (strbold != null && strbold.Length > 0) {
				// "1", or any other nonzero integer, reads as true; missing or unparsable values
				// read as false.
				int.TryParse(strbold, out bold);
			}
			setting.bFontBold = (bold==0 ? false : true);
			//フォント斜体
			int italic=0;
			string strtalic=xml.GetString(SettingStruct.nodeFontItalic);
			if (strtalic != null && strtalic.Length > 0) {
				int.TryParse(strtalic, out italic);
			}
			setting.bFontItalic = (italic==0 ? false : true);
			//フォント色
			int fcolor=defaultForeColor.ToArgb();
			string strfcolor=xml.GetString(SettingStruct.nodeFontColor);
			if (strfcolor != null && strfcolor.Length > 0) {
				// Unparsable color text becomes 0 through TryParse; if both colors end up 0, Load
				// does not apply them.
				int.TryParse(strfcolor, out fcolor);
			}
			setting.nFontColor = fcolor;
			//背景色
			int bcolor=defaultBackColor.ToArgb();
			string strbcolor=xml.GetString(SettingStruct.nodeBackColor);
			if (strbcolor != null && strbcolor.Length > 0) {
				int.TryParse(strbcolor, out bcolor);
			}
			setting.nBackColor = bcolor;

			//初期ディレクトリの取得
			setting.strDirectory="";
			string strDir=xml.GetString(SettingStruct.nodeDirectory);
			if (strDir != null && strDir.Length > 0) {
				setting.strDirectory=strDir;
			}
			//ファイル種類の取得
			int filt=0;
			string strFilt=xml.GetString(SettingStruct.nodeFilter);
			if (strFilt != null && strFilt.Length > 0) {
				// Unparsable filter text gives 0, the first (BMP) entry.
				int.TryParse(strFilt,out filt);
			}
			setting.nFilter=filt;
			return true;
		}

		/// <summary>
		///  設定情報の保存
		/// </summary>
		/// <returns>
		///    true: 成功
		///    false: 失敗 </returns>
		private bool WriteSetting() {
			// Existing content is loaded before keys are set; its result is not checked, so the
			// keys are written even if loading fails.
			XmlSetting xml = new XmlSetting();
			xml.Load();
			xml.SetString(SettingStruct.nodeFontName, setting.strFontName);
			xml.SetString(SettingStruct.nodeFontSize, setting.nFontSize.ToString());
			xml.SetString(SettingStruct.nodeFontBold, (setting.bFontBold?"1":"0"));
			xml.SetString(SettingStruct.nodeFontItalic, (setting.bFontItalic?"1":"0"));
			xml.SetString(SettingStruct.nodeFontColor, setting.nFontColor.ToString());
			xml.SetString(SettingStruct.nodeBackColor, setting.nBackColor.ToString());
			xml.SetString(SettingStruct.nodeDirectory, setting.strDirectory);
			xml.SetString(SettingStruct.nodeFilter, setting.nFilter.ToString());
			// FormClosed ignores this return value.
			if (!xml.Save()) {
				return false;
			}
			return true;
		}
		#endregion
		#endregion
	}
}
