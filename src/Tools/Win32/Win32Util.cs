/*
 * Static helpers that act on top-level windows through User32. They can remove the close command
 * from a system menu, bring a window to the front by class and title or by title among the current
 * process's threads, and list visible window titles. Exceptions in most helpers are swallowed, so
 * callers see only false or nothing.
 */
using System;
using System.Text;

namespace Tools.Win32
{
	public class Win32Util
	{

		public static void DisableCloseButton(IntPtr hWnd)
		{
			try
			{
				// Passing 0 asks for the menu copy that can be changed; removing the close command
				// by its command id takes that item away.
				IntPtr hMenu = User32.GetSystemMenu(hWnd, 0);
				User32.RemoveMenu(hMenu, User32.SystemCommand.SC_CLOSE, User32.Menuflags.MF_BYCOMMAND);
			}
			catch
			{

			}
		}

		public static bool ActivateWindow(string strClass, string strWindow)
		{
			try
			{
				IntPtr hWnd = User32.FindWindow(strClass, strWindow);
				if (hWnd != IntPtr.Zero && User32.IsWindowVisible(hWnd))
				{
					User32.SetForegroundWindow(hWnd);
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		public static void ActivateThreadWindow(string strWindow)
		{
			try
			{
				System.Diagnostics.Process thisProc = System.Diagnostics.Process.GetCurrentProcess();
				foreach (System.Diagnostics.ProcessThread thread in thisProc.Threads)
				{
					int dwThreadId = thread.Id;
					// The callback returns 0 to stop this thread's enumeration once a visible
					// window whose title exactly equals strWindow has been brought forward, and 1
					// to keep going; the remaining threads are still searched.
					User32.EnumThreadWindows(dwThreadId, delegate (IntPtr hWnd, int lParam)
					{
						StringBuilder csText = new StringBuilder(2066 * 2);
						if (User32.IsWindowVisible(hWnd) && User32.GetWindowText(hWnd, csText, csText.Capacity) != 0)
						{
							string s = csText.ToString();
							if (s.Equals(strWindow))
							{
								User32.SetForegroundWindow(hWnd);
								return 0;
							}
						}
						return 1;
					}, 0);
				}
			}
			catch
			{
			}
		}

		public static string[] WindowTitleList()
		{
			System.Collections.Generic.List<string> listWindow = new System.Collections.Generic.List<string>();
			
			User32.EnumWindows(delegate (IntPtr hWnd, int lParam)
			{
				try
				{
					StringBuilder csText = new StringBuilder(2066 * 2);
					// Only visible windows with a non-empty title are listed, in the order
					// EnumWindows visits them, and duplicate titles are kept.
					if (User32.IsWindowVisible(hWnd) && User32.GetWindowText(hWnd, csText, csText.Capacity) != 0)
					{
						listWindow.Add(csText.ToString());
					}
				}
				catch
				{

				}
				return 1;
			} , 0);


			return listWindow.ToArray();
		}
	}
}
