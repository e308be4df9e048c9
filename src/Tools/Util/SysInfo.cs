/*
 * Reports paths and names for the running program and the current user. The Exe members come from
 * Application.ExecutablePath, while the My members come from the assembly that contains this
 * class. XmlLocation uses ExePath and UserName to place and key its settings file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Tools.Util {
	/// <summary>
	/// Every member is static and re-reads its source on each access. For an executable App.exe,
	/// ExeName gives "App" and ExeDir its folder; the My values differ from these only when this
	/// class lives in another assembly.
	/// </summary>
	public class SysInfo {
		//----------------------------------------------
		//	ExeFilePath
		//
		//	実行ファイルのすべてのパス
		//----------------------------------------------
		public static string ExePath { get { return Application.ExecutablePath;	}}
		//----------------------------------------------
		//	ExeDirPath
		//
		//	実行ファイルのパス
		//----------------------------------------------
		public static string ExeDir	 { get { return Path.GetDirectoryName(ExePath);	}}
		//----------------------------------------------
		//	ExeName
		//
		//	実行ファイル名（パスなし拡張子なし）
		//----------------------------------------------
		public static string ExeName { get { return Path.GetFileNameWithoutExtension(ExePath);	}}
		//----------------------------------------------
		//	MyPath
		//
		//	実行中アセンブリのすべてのパス
		//----------------------------------------------
		public static string MyPath { get { Assembly myAssembly = Assembly.GetExecutingAssembly(); return myAssembly.Location;	}}
		//----------------------------------------------
		//	MyDir
		//
		//	実行中アセンブリのパス
		//----------------------------------------------
		public static string MyDir	 { get { return Path.GetDirectoryName(MyPath);	}}
		//----------------------------------------------
		//	MyName
		//
		//	実行中アセンブリ名（パスなし拡張子なし）
		//----------------------------------------------
		public static string MyName { get { return Path.GetFileNameWithoutExtension(MyPath);	}}
		//----------------------------------------------
		//	UserName
		//----------------------------------------------
		static public string UserName { get { return Environment.UserName; } }
	}
}
