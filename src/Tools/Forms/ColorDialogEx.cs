/*
 * Extends the color dialog so it opens at a chosen place: centered on its parent, centered on the
 * primary screen, or at a set point. The placement is done in the hook procedure when the dialog
 * first shows, using StartPosition and the write-only Location. The result is then clamped to the
 * primary screen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Tools.Win32;
namespace Tools.Forms
{
	public class ColorDialogEx : ColorDialog
	{
		Point ptLocation;
		
		FormStartPosition startPosition = FormStartPosition.CenterParent;
		public FormStartPosition StartPosition
		{
			get
			{
				return startPosition;
			}
			set
			{
				startPosition = value;
			}
		}
		public Point Location
		{
			set
			{
				ptLocation = value;
			}
		}
		protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			
			//初期表示
			switch (msg)
			{
				case 272:
					{
						
						User32.RECT r;
						r = new User32.RECT();

						User32.GetWindowRect(hWnd, ref r);
						int x, y, w, h;
						int ax, ay;
						w = r.right - r.left;
						h = r.bottom - r.top;
						ax = r.left;
						ay = r.top;
						
						int swidth, sheight;
						swidth = Screen.PrimaryScreen.Bounds.Width;
						sheight = Screen.PrimaryScreen.Bounds.Height;

						switch (startPosition)
						{
							// The dialog's center goes to the parent's center: a parent at left
							// 100 and 800 wide, with a 400-wide dialog, gives 100 + 400 - 200 =
							// 300. It is moved here and moved again after clamping.
							case FormStartPosition.CenterParent:
								
								IntPtr hParent = User32.GetParent(hWnd);
								User32.RECT parentR = new User32.RECT();
								User32.GetWindowRect(hParent, ref parentR);
								int pw, ph;
								int pax, pay;
								pw = parentR.right - parentR.left;
								ph = parentR.bottom - parentR.top;
								pax = parentR.left;
								pay = parentR.top;

								ax = pax + pw / 2 - w / 2;
								ay = pay + ph / 2 - h / 2;


								User32.MoveWindow(hWnd, ax, ay, w, h, 1);
								break;
							case FormStartPosition.CenterScreen:
								
								x = swidth / 2 - w / 2;
								y = sheight / 2 - h / 2;
								ax = x;
								ay = y;
								break;
							case FormStartPosition.Manual:
								ax = ptLocation.X;
								ay = ptLocation.Y;
								break;
							// Other start positions leave placement to the base dialog.
							default:

								return base.HookProc(hWnd, msg, wParam, lParam);
						}
						// Keeps the whole dialog on the primary screen, checking the far edges
						// first so the zero checks win: on a 1920-wide screen, a 500-wide dialog
						// at 1600 moves to 1420.
						if ((ax + w) > swidth)
						{
							ax = swidth - w;
						}
						if ((ay + h) > sheight)
						{
							ay = sheight - h;
						}
						if (ax < 0)
							ax = 0;
						if (ay < 0)
							ay = 0;
						User32.MoveWindow(hWnd, ax, ay, w, h, 1);

						// Returning zero lets the default dialog procedure still handle the
						// message after the move.
						return IntPtr.Zero;
					}
			}
			return base.HookProc(hWnd, msg, wParam, lParam);
		}
	}
}
