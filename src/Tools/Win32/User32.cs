/*
 * Declares user32.dll window and menu functions for P/Invoke, along with the native RECT layout,
 * system-command and menu-flag constants and the callback delegates used for window enumeration.
 * Every import sets SetLastError, so after a failed call the GetLastError instance method returns
 * the saved Win32 error code through Marshal.GetLastWin32Error; read it before another such call
 * overwrites it. GetWindowText fills a StringBuilder supplied by the caller, whose capacity should
 * be at least nMaxCount.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Tools.Win32 {
    /// <summary>
    /// The constants and delegates are nested types, referenced as, for example,
    /// User32.Menuflags.MF_BYCOMMAND. The imports are static, but GetLastError needs an instance.
    /// </summary>
    public class User32 {
	#region Define
		/// <summary>
		/// Sequential layout with four ints in this order matches the native RECT that
		/// GetWindowRect fills; right and bottom are edges, so the width is right minus left.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct RECT {
		   public int left;
		   public int top;
		   public int right;
		   public int bottom;
		}
		/// <summary>
		/// Named system-menu command values, for example for RemoveMenu with MF_BYCOMMAND.
		/// </summary>
		public class SystemCommand {
		   public const uint SC_SIZE			= 0xF000;
		   public const uint SC_MOVE			= 0xF010;
		   public const uint SC_MINIMIZE		= 0xF020;
		   /// <summary>
		   /// SC_ICON and SC_ZOOM are aliases of SC_MINIMIZE and SC_MAXIMIZE.
		   /// </summary>
		   public const uint SC_ICON			= SC_MINIMIZE;
		   public const uint SC_MAXIMIZE		= 0xF030;
		   public const uint SC_ZOOM			= SC_MAXIMIZE;
		   public const uint SC_NEXTWINDOW		= 0xF040;
		   public const uint SC_PREVWINDOW		= 0xF050;
		   public const uint SC_CLOSE			= 0xF060;
		   public const uint SC_VSCROLL			= 0xF070;
		   public const uint SC_HSCROLL			= 0xF080;
		   public const uint SC_MOUSEMENU		= 0xF090;
		   public const uint SC_KEYMENU			= 0xF100;
		   public const uint SC_ARRANGE			= 0xF110;
		   public const uint SC_RESTORE			= 0xF120;
		   public const uint SC_TASKLIST		= 0xF130;
		   public const uint SC_SCREENSAVE		= 0xF140;
		   public const uint SC_HOTKEY			= 0xF150;
		   public const uint SC_DEFAULT			= 0xF160;
		   public const uint SC_MONITORPOWER	= 0xF170;
		   public const uint SC_CONTEXTHELP		= 0xF180;
		   public const uint SC_SEPARATOR		= 0xF00F;
		} // class SystemCommand
		/// <summary>
		/// Several flags share a value (MF_DELETE and MF_USECHECKBITMAPS, MF_APPEND and
		/// MF_OWNERDRAW, MF_CHANGE, MF_HILITE and MF_END, MF_REMOVE and MF_DEFAULT, MF_HELP and
		/// MF_RIGHTJUSTIFY), so the meaning depends on the function that receives them. The
		/// zero-valued ones are defaults, and OR-ing them in changes nothing.
		/// </summary>
		public class Menuflags {
		   public const uint MF_INSERT			= 0x00000000;
		   public const uint MF_CHANGE			= 0x00000080;
		   public const uint MF_APPEND			= 0x00000100;
		   public const uint MF_DELETE			= 0x00000200;
		   public const uint MF_REMOVE			= 0x00001000;
		   public const uint MF_BYCOMMAND		= 0x00000000;
		   public const uint MF_BYPOSITION		= 0x00000400;
		   public const uint MF_SEPARATOR		= 0x00000800;
		   public const uint MF_ENABLED			= 0x00000000;
		   public const uint MF_GRAYED			= 0x00000001;
		   public const uint MF_DISABLED		= 0x00000002;
		   public const uint MF_UNCHECKED		= 0x00000000;
		   public const uint MF_CHECKED			= 0x00000008;
		   public const uint MF_USECHECKBITMAPS	= 0x00000200;
		   public const uint MF_STRING			= 0x00000000;
		   public const uint MF_BITMAP			= 0x00000004;
		   public const uint MF_OWNERDRAW		= 0x00000100;
		   public const uint MF_POPUP			= 0x00000010;
		   public const uint MF_MENUBARBREAK	= 0x00000020;
		   public const uint MF_MENUBREAK		= 0x00000040;
		   public const uint MF_UNHILITE		= 0x00000000;
		   public const uint MF_HILITE			= 0x00000080;
		   public const uint MF_DEFAULT			= 0x00001000;
		   public const uint MF_SYSMENU			= 0x00002000;
		   public const uint MF_HELP			= 0x00004000;
		   public const uint MF_RIGHTJUSTIFY	= 0x00004000;
		   public const uint MF_MOUSESELECT		= 0x00008000;
		   public const uint MF_END				= 0x00000080;
		} // class Menuflags
		/// <summary>
		/// Enumeration callbacks return nonzero to continue and zero to stop.
		/// </summary>
		public delegate int EnumWindowsDelegate(	 IntPtr hWnd, int lParam);
		public delegate int EnumThreadWindowsDelegate(IntPtr hWnd, int lParam);
	#endregion
	#region API entry function
		//----------------------------------------------
		//	システムメニューコマンドの取得＆編集
		//----------------------------------------------
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, uint bRevert);
		/// <summary>
		/// GetSystemMenu with bRevert 0 returns the window's menu for editing. For RemoveMenu,
		/// wFlags sets how nPosition is read: MF_BYCOMMAND reads it as a command id such as
		/// SC_CLOSE, and MF_BYPOSITION as a zero-based index.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern uint RemoveMenu(IntPtr hMenu, uint nPosition,uint wFlags);
		//----------------------------------------------
		//	プロセスの検索
		//----------------------------------------------
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		/// <summary>
		/// Reports the window's own visible style, so a window covered by others still counts as
		/// visible.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool IsWindowVisible(IntPtr hWnd);
		//----------------------------------------------
		//	プロセスのアクティブ
		//----------------------------------------------
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool SetForegroundWindow(IntPtr hWnd);
		//----------------------------------------------
		//	プロセスのタイトル取得
		//----------------------------------------------
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern Int32 GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
		//----------------------------------------------
		//	ウィンドウの列挙及びスレッドのウィンドウ列挙
		//----------------------------------------------
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int EnumWindows(EnumWindowsDelegate lpEnumFunc, int lParam);
		/// <summary>
		/// Takes a thread id, not a window handle, and calls back only for that thread's non-child
		/// windows.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int EnumThreadWindows(int dwThreadId, EnumThreadWindowsDelegate lpEnumFunc, int lParam);
		//----------------------------------------------
		//	指定したウィンドウの座標寸法取得
		//----------------------------------------------
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int GetWindowRect(IntPtr hWnd, [In,Out] ref RECT lpRect);
		//----------------------------------------------
		//	指定したウィンドウの移動
		//----------------------------------------------
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, int bRepaint);
		//----------------------------------------------
		//	指定したウィンドウの親ウィンドウ取得
		//----------------------------------------------
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetParent(IntPtr hWnd);
		//----------------------------------------------
		//	最後のエラーコード取得
		//----------------------------------------------
		public int GetLastError() { return Marshal.GetLastWin32Error(); }
	#endregion
	}
}
