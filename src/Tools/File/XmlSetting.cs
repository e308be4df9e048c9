using System;
using System.IO;
using System.Windows.Forms;

using Tools.Util;

namespace Tools.File {
	/// <summary>
	/// XMLファイルを読み込んで、プログラム起動中の設定を行ないます。
	/// </summary>
	public class XmlSetting {

		private string errMessage = "";


		#region プロパティ

		/// <summary>
		/// エラーメッセージを返します。
		/// </summary>
		public string Message {
			get { return errMessage; }
		}

		const string encDefault = "utf-8";
		string strXmlFile;              // XMLファイル
		XmlFile xmlFile = new XmlFile();

		string nodeRoot = "root";			// ルート名
		string nodePath = "";				// 経路
		string nodeInitialSetting = "InitialSetting";

		/// <summary>
		/// ルートノードを指定します。
		/// </summary>
		public string RootNode {
			get { return nodeRoot; }
			// Leading and trailing slashes are stripped so the path builders can join segments
			// with a single "/" each; "/cfg/" is stored as "cfg".
			set { nodeRoot = value.Trim('/'); }
		}

		/// <summary>
		/// 初期設定ノードを指定します。
		/// </summary>
		public string InitialSettingNode {
			get { return nodeInitialSetting; }
			set { nodeInitialSetting = value.Trim('/'); }
		}

		/// <summary>
		/// ユーザーのノード下の経路を指定します。
		/// </summary>
		public string NodePath {
			get { return nodePath; }
			set { nodePath = value.Trim('/'); }
		}

		#endregion

		/// <summary>
		/// 設定ファイルとして、ドキュメントファイルを指定して、このクラスを準備します。
		/// </summary>
		/// <param name="file">XMLファイル名</param>
		public XmlSetting(string file) {
			// A null or empty name falls back to the default file, so the instance always has a
			// file path.
			strXmlFile = ( null == file || 0 == file.Length ) ? MakeDefaultFile() : file ;
		}

		/// <summary>
		/// 既定の設定ファイル名として、このクラスを準備します。
		/// </summary>
		public XmlSetting() {
			strXmlFile = MakeDefaultFile();
		}

		/// <summary>
		/// Each public call clears the message first, so Message only reflects the most recent
		/// operation.
		/// </summary>
		void ClearMessage() {
			errMessage = "";
		}

		void SetMessage(string msg) {
			// Null is stored as an empty string, so Message never returns null.
			if ( null == msg ) msg = "";
			errMessage = msg;
		}

		/// <summary>
		/// 既定の設定ファイルを作ります。
		/// </summary>
		/// <returns>既定の設定ファイル</returns>
		static string MakeDefaultFile() {
			string verdir = Path.GetDirectoryName(SysInfo.ExePath);
			// The file sits beside the executable and shares its base name; for an executable
			// named "App.exe" this gives "App.xml" in the same folder.
			return Path.Combine(verdir, getExeName() + ".xml");
		}

 		/// <summary>
		/// 実行パスから、拡張子以外のみを取り出したファイル名を取得する。
		/// </summary>
		/// <returns>ファイル名</returns>
		static string getExeName() {
			return Path.GetFileNameWithoutExtension(SysInfo.ExePath);
		}

		/// <summary>
		/// 項目ノードへの経路を作る
		/// </summary>
		/// <param name="itemNode">項目ノード</param>
		/// <returns>項目ノードへの経路</returns>
		string MakeUserNodePath(string itemNode) {
			string exe = getExeName();
			string usr = SysInfo.UserName;
			// Per-user values live under root/exe/user, so each Windows user keeps a separate set
			// within the same file.
			string root = "/" + nodeRoot + "/" + exe + "/" + usr;
			// An empty NodePath adds no segment, which avoids an empty "//" step in the path.
			if ( 0 < nodePath.Length ) {
				return root + "/" + nodePath + "/" + itemNode.Trim('/');
			}
			return root + "/" + itemNode.Trim('/');
		}
		/// <summary>
		/// 項目ノードへの経路を作る
		/// </summary>
		/// <param name="itemNode">項目ノード</param>
		/// <returns>項目ノードへの経路</returns>
		string MakeInitialNodePath(string itemNode) {
			string exe = getExeName();
			// Initial settings share the root/exe level with the per-user nodes, so a user whose
			// name matches InitialSettingNode would resolve to the same nodes.
			string root = "/" + nodeRoot + "/" + exe + "/" + nodeInitialSetting ;
			if ( 0 < nodePath.Length ) {
				return root + "/" + nodePath + "/" + itemNode.Trim('/');
			}
			return root + "/" + itemNode.Trim('/');
		}

		/// <summary>
		/// 設定ファイルを読み込む
		/// </summary>
		/// <returns>読み込みに失敗したときはfalseを返します。</returns>
		public bool Load() {
			ClearMessage();
			if ( false == xmlFile.Load(strXmlFile) ) {
				SetMessage(xmlFile.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 設定情報をXMLファイルに保存して書き込む
		/// </summary>
		public bool Save() {
			ClearMessage();
			// A missing file gets a UTF-8 XML declaration before saving; the values already set in
			// xmlFile are kept and written with it.
			if ( false == System.IO.File.Exists(strXmlFile) ) {
				if ( false == xmlFile.Create(encDefault) ) {
					SetMessage(xmlFile.Message);
					return false;
				}
			}
			if ( false == xmlFile.Save(strXmlFile) ) {
				SetMessage(xmlFile.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 初期設定を取得する。
		/// </summary>
		/// <remarks>初期設定値が存在しないときはnullを返します。</remarks>
		/// <param name="node">項目名</param>
		/// <returns>設定値</returns>
		public string GetInitialString(string node) {
			ClearMessage();
			string nd = MakeInitialNodePath(node);
			string val = xmlFile.GetSingleNodeText(nd);
			// Null means the value was missing or the lookup failed; the reason is copied from
			// xmlFile.
			if ( null == val ) SetMessage(xmlFile.Message);
			return val;
		}

		/// <summary>
		/// 初期設定を登録する
		/// </summary>
		/// <param name="node">項目名</param>
		/// <param name="text">設定値</param>
		/// <returns>True:正常終了/False:異常終了</returns>
		public bool SetInitialString(string node, string text) {
			ClearMessage();
			string nd = MakeInitialNodePath(node);
			if ( false == xmlFile.SetNodeText(nd, text) ) {
				SetMessage( xmlFile.Message );
				return false;
			}
			return true;
		}

		/// <summary>
		/// 設定値を取得する。
		/// </summary>
		/// <remarks>設定値が存在しないときはnullを返します。</remarks>
		/// <param name="node">項目名</param>
		/// <returns>設定値</returns>
		public string GetString(string node) {
			ClearMessage();
			string nd = MakeUserNodePath(node);
			string val = xmlFile.GetSingleNodeText(nd);
			if ( null == val ) SetMessage(xmlFile.Message);
			return val;
		}

		/// <summary>
		/// 設定値を変更する
		/// </summary>
		/// <param name="node">項目名</param>
		/// <param name="text">設定値</param>
		/// <returns>True:正常終了/False:異常終了</returns>
		public bool SetString(string node, string text) {
			ClearMessage();
			string nd = MakeUserNodePath(node);
			if ( false == xmlFile.SetNodeText(nd, text) ) {
				SetMessage( xmlFile.Message );
				return false;
			}
			return true;
		}

	}
}
