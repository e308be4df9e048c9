/*
 * Saves and restores a form's left, top, width, height and screen device name in an XML file,
 * through the XmlFile helper held in xmlFile. The values sit under NodePath-dependent
 * NodeLocationPath, with one child node per value. Load reads those nodes into the fields, and
 * Save writes the fields back after reloading the file so that other content survives. The static
 * LoadLocation and SaveLocation build a fresh instance on each call, keyed by executable and user
 * name, and then apply or capture the form's bounds.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Tools.Util;

//**************************************************************
//	設定ファイル関連Tools
//**************************************************************
namespace Tools.File {
	//==============================================================
	//	フォーム位置情報の保存と復元
	//==============================================================
	public partial class XmlLocation {
		//----------------------------------------------
		//	メッセージメンバー
		//----------------------------------------------
		string errMessage = "";
		/// <summary>
		/// Holds XmlFile's failure text from the last failed Load or Save, and is empty after a
		/// success.
		/// </summary>
		public string Message { get { return errMessage; } }
		//----------------------------------------------
		//	設定ファイル名
		//----------------------------------------------
		XmlFile xmlFile = new XmlFile();
		/// <summary>
		/// Used only when Save has to create a new document because the file could not be loaded.
		/// </summary>
		const string encDefault = "utf-8";
		private string strXmlFile;
		//----------------------------------------------
		//	設定ファイルのノード名
		//----------------------------------------------
		string nodeRoot = "root";
		string nodePath = "";
		/// <summary>
		/// The node-name setters trim leading and trailing slashes, so "/App/user/" is stored as
		/// "App/user" and paths never get doubled separators.
		/// </summary>
		public string RootNode { set { nodeRoot = value.Trim('/'); } get { return nodeRoot; } }
		public string NodePath { set { nodePath = value.Trim('/'); } get { return nodePath; } }
		string nodeLocation = "Location";
		string nodeLeft = "Left";
		string nodeTop = "Top";
		string nodeWidth = "Width";
		string nodeHeight = "Height";
		string nodeDeviceName = "DeviceName";
		//----------------------------------------------
		//	XmlLocationに設定されるノード名文字列プロパティ
		//----------------------------------------------
		public string NodeLocation { set { nodeLocation = value.Trim('/'); } get { return nodeLocation; } }
		public string NodeLeft { set { nodeLeft = value.Trim('/'); } get { return nodeLeft; } }
		public string NodeTop { set { nodeTop = value.Trim('/'); } get { return nodeTop; } }
		public string NodeWidth { set { nodeWidth = value.Trim('/'); } get { return nodeWidth; } }
		public string NodeHeight { set { nodeHeight = value.Trim('/'); } get { return nodeHeight; } }
		public string NodeDeviceName { set { nodeDeviceName = value.Trim('/'); } get { return nodeDeviceName; } }
		//----------------------------------------------
		//	フルパス定義プロパティ
		//----------------------------------------------
		public string NodeLocationPath {
			get {
				// Example: root "root", NodePath "App/user" and location "Location" give
				// "/root/App/user/Location"; with an empty NodePath the result is
				// "/root/Location".
				if (nodePath.Length > 0) {
					return "/" + nodeRoot + "/" + nodePath + "/" + nodeLocation;
				}
				return "/" + nodeRoot + "/" + nodeLocation;
			}
		}
		//************************************************************
		//	クラスメンバ変数の宣言
		//************************************************************
		//----------------------------------------------
		//	XmlLocationに設定される位置情報メンバー
		//----------------------------------------------
		int nLeft = -1;         // XmlLocationに設定されるLeftメンバー
		/// <summary>
		/// -1 marks a value that was never read or set; LoadLocation treats a non-positive width or
		/// height as nothing stored.
		/// </summary>
		int nTop = -1;     
		int nWidth = -1;   
		int nHeight = -1;  
		string strDeviceName = "";      // デバイス名指定の場合
		//----------------------------------------------
		//	プロパティを使用します
		//----------------------------------------------
		public int Left { set { nLeft = value; } get { return nLeft; } }
		public int Top { set { nTop = value; } get { return nTop; } }
		public int Width { set { nWidth = value; } get { return nWidth; } }
		public int Height { set { nHeight = value; } get { return nHeight; } }
		public string DeviceName { set { strDeviceName = value; } get { return strDeviceName; } }
		//==============================================
		//	コンストラクタ
		//==============================================
		public XmlLocation(string file) {
			// A null or empty path falls back to the default file beside the executable.
			if (file == null || file.Length == 0) { strXmlFile = MakeDefaultFile(); return; }
			strXmlFile = file;
		}
		public XmlLocation() {
			strXmlFile = MakeDefaultFile();
		}
		//----------------------------------------------
		//	メッセージ制御
		//----------------------------------------------
		void ClearMessage() { errMessage = ""; }
		/// <summary>
		/// A null message is stored as empty, so Message never returns null.
		/// </summary>
		void SetMessage(string msg) { if (msg == null) { msg = ""; } errMessage = msg; }
		//----------------------------------------------
		//	デフォルトのファイルパスを返す（〜.xml）
		//	EXEネームを含めたパス（EXEと同じDirectory、XMLファイル）
		//----------------------------------------------
		static string MakeDefaultFile() {
			// Example: an executable dir\App.exe gives dir\App.xml.
			string dir = System.IO.Path.GetDirectoryName(SysInfo.ExePath);
			return System.IO.Path.Combine(dir, getExeName() + ".xml" );
		}
		static string getExeName() {
			return System.IO.Path.GetFileNameWithoutExtension(SysInfo.ExePath);
		}
		//==============================================
		//	設定ファイル Load
		//==============================================
		public bool Load() {
			ClearMessage();
			// If the file cannot be loaded, the fields keep their previous values and XmlFile's
			// message is copied.
			if (!xmlFile.Load(strXmlFile)) { SetMessage(xmlFile.Message); return false; }
			//-----------------------------------------
			//	XmlLocationに設定されるLocationメンバー
			//-----------------------------------------
			//------------------------------
			//	Leftメンバー
			//------------------------------
			nLeft = -1;
			// Each field is reset before it is read, so a missing or non-numeric node leaves -1
			// rather than a stale value. Each read has its own try, so one failure does not stop
			// the rest.
			try {
				int val;
				string s = NodeLocationPath + "/" + nodeLeft;
				if( int.TryParse( xmlFile.GetSingleNodeText(s), out val ) ) { nLeft = val; }
			}
			catch { }
			//------------------------------
			//	Topメンバー
			//------------------------------
			nTop = -1;
			try {
				int val;
				string s = NodeLocationPath + "/" + nodeTop;
				if( int.TryParse( xmlFile.GetSingleNodeText(s), out val ) ) { nTop = val; }
			}
			catch { }
			//------------------------------
			//	Widthメンバー
			//------------------------------
			nWidth = -1;
			try {
				int val;
				string s = NodeLocationPath + "/" + nodeWidth;
				if( int.TryParse( xmlFile.GetSingleNodeText(s), out val ) ) { nWidth = val; }
			}
			catch { }
			//------------------------------
			//	Heightメンバー
			//------------------------------
			nHeight = -1;
			try {
				int val;
				string s = NodeLocationPath + "/" + nodeHeight;
				if( int.TryParse( xmlFile.GetSingleNodeText(s), out val ) ) { nHeight = val; }
			}
			catch { }
			//------------------------------
			//	DeviceNameメンバー
			//------------------------------
			strDeviceName = "";
			// DeviceName takes the node text as returned, with no parsing.
			try { string s = NodeLocationPath + "/" + nodeDeviceName; strDeviceName = xmlFile.GetSingleNodeText(s); }
			catch { }
			// True means only that the file loaded; individual nodes may still have been missing.
			return true;
		}
		//==============================================
		//	設定ファイル Save
		//==============================================
		public bool Save() {
			//------------------------------------------
			//	ファイルの読込みでエラーの場合は新規作成、作成できなければエラー
			//------------------------------------------
			if (!xmlFile.Load(strXmlFile)) { if (!xmlFile.Create(encDefault)) { SetMessage(xmlFile.Message); return false; } }
			ClearMessage();
			try {
				//------------------------------
				//	Leftメンバー
				//------------------------------
				string sLeft = NodeLocationPath + "/" + nodeLeft;
				// Values are written as decimal text, so unset fields are stored as "-1".
				xmlFile.SetNodeText(sLeft, nLeft.ToString());
				//------------------------------
				//	Topメンバー
				//------------------------------
				string sTop = NodeLocationPath + "/" + nodeTop;
				xmlFile.SetNodeText(sTop, nTop.ToString());
				//------------------------------
				//	Widthメンバー
				//------------------------------
				string sWidth = NodeLocationPath + "/" + nodeWidth;
				xmlFile.SetNodeText(sWidth, nWidth.ToString());
				//------------------------------
				//	Heightメンバー
				//------------------------------
				string sHeight = NodeLocationPath + "/" + nodeHeight;
				xmlFile.SetNodeText(sHeight, nHeight.ToString());
				//------------------------------
				//	DeviceNameメンバー
				//------------------------------
				string sDeviceName = NodeLocationPath + "/" + nodeDeviceName;
				xmlFile.SetNodeText(sDeviceName, strDeviceName);
			}
			catch { }
			//------------------------------
			//	送り出し
			//------------------------------
			if (!xmlFile.Save(strXmlFile)) { SetMessage(xmlFile.Message); return false; }
			return true;
		}
		//==============================================
		//	位置情報を参照してフォームの位置を指定する
		//==============================================
		//----------------------------------------------
		//	位置情報を参照してフォームの位置を指定する（Static）
		//----------------------------------------------
		public static bool LoadLocation(Form form, string file) {
			string strExe = getExeName();
			string strUser = SysInfo.UserName;
			XmlLocation xmlLocation = new XmlLocation( file );
			// Each executable and user gets a separate entry, for example
			// "/root/App/user/Location".
			xmlLocation.NodePath = strExe + "/" + strUser;
			bool bFlag = false;
			try {
				if (xmlLocation.Load()) {
					// Nothing is applied unless both stored sizes are positive; a save made while
					// the form was minimized or maximized leaves -1 here, so the form keeps its
					// own placement and the method returns false.
					if( xmlLocation.Width > 0 && xmlLocation.Height > 0 ) {
						form.Left = xmlLocation.Left;
						form.Top = xmlLocation.Top;
						//-------------------------------------------
						//	枠なしは位置だけを設定する
						//-------------------------------------------
						if (form.FormBorderStyle == FormBorderStyle.Sizable) {
							form.Width = xmlLocation.Width;
							form.Height = xmlLocation.Height;
						}
						//-------------------------------------------
						//	ディスプレイが違う場合はディスプレイ内辺りさわりの無いところへ起動する
						//-------------------------------------------
						if (string.Compare(xmlLocation.DeviceName, Screen.FromControl(form).DeviceName) != 0) {
							form.Left = 0;
							form.Top = 0;
						}
						bFlag = true;
					}
				}
			}
			catch { return false; }
			finally {
				xmlLocation = null;
			}
			return bFlag;
		}
		//==============================================
		//	フォームの位置情報を保存する
		//==============================================
		//----------------------------------------------
		//	フォームの位置情報を保存する
		//----------------------------------------------
		public static bool SaveLocation(Form form, string file) {
			string strExe = getExeName();
			string strUser = SysInfo.UserName;
			XmlLocation xmlLocation = new XmlLocation( file );
			xmlLocation.NodePath = strExe + "/" + strUser;
			bool bFlag = false;
			try {
				// Bounds are captured only in the normal window state; in any other state they
				// stay -1, which LoadLocation later skips.
				if (form.WindowState == FormWindowState.Normal) {
					xmlLocation.Left = form.Left;
					xmlLocation.Top = form.Top;
					xmlLocation.Width = form.Width;
					xmlLocation.Height = form.Height;
				}
				// The device name is saved in every window state and is written straight to the
				// field, which has the same effect as setting DeviceName.
				xmlLocation.strDeviceName = Screen.FromControl(form).DeviceName;
				bFlag = xmlLocation.Save();
			}
			catch { return false; }
			finally {
				xmlLocation = null;
			}
			return bFlag;
		}
	}
}
