using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Tools.File {
	/// <summary>
	/// XmlSettingにフォームの場所を保存
	/// </summary>
	public partial class XmlLocation {

		private const string nodeFormWidth = "Width";
		private const string nodeFormHeight = "Height";
		private const string nodeFormLeft = "Left";
		private const string nodeFormTop = "Top";
		private const string nodeState = "WindowState";

		/// <summary>
		///  親フォーム情報の取得
		/// </summary>
		/// <param name="form">フォーム</param>
		/// <returns>親フォーム</returns>
		private static Form GetOwnerForm(Form form) {
			// Walks the Owner chain to the top-level form, so an owned dialog reads and writes the
			// same entries as the form that owns it.
			while (form.Owner != null) {
				form = form.Owner;
			}
			return form;
		}

		/// <summary>
		///  XMLからフォームの場所情報の読み込み
		/// </summary>
		/// <param name="form">親フォーム</param>
		public static void LoadLocation(Form form) {
			if (form == null) {
				return;
			}
			Form owner = GetOwnerForm(form);
			if (owner == null) {
				return;
			}
			try{
				XmlSetting setting = new XmlSetting();
				if (!setting.Load()) {
					return;
				}
				// The entry key is the type name with whatever Path.GetDirectoryName treats as a
				// directory part removed; a type name with no path separators gives an empty
				// prefix, so the whole name becomes the key.
				string prefix = Path.GetDirectoryName(owner.GetType().ToString());
				string strName = owner.GetType().ToString().Substring(prefix.Length);
				int x = 0;
				// TryParse leaves 0 when an entry is missing or not a number, so a missing
				// position places the form at 0.
				int.TryParse(setting.GetString(strName + "/" + nodeFormLeft), out x);
				int y = 0;
				int.TryParse(setting.GetString(strName + "/" + nodeFormTop), out y);
				int w = 0;
				int.TryParse(setting.GetString(strName + "/" + nodeFormWidth), out w);
				int h = 0;
				int.TryParse(setting.GetString(strName + "/" + nodeFormHeight), out h);
				FormWindowState state = FormWindowState.Normal;
				try {
					// A missing or unknown state string throws here and is ignored, leaving
					// Normal.
					state = (FormWindowState)TypeDescriptor.GetConverter(typeof(FormWindowState)).ConvertFromInvariantString(setting.GetString(strName + "/" + nodeState));
				} catch { }

				//少なくとも タイトルバーが画面内に有るように調整する
				Rectangle r = new Rectangle(new Point(x, y), new Size(w, h));
				// The bottom and right edges of the primary screen are checked and the form is moved
				// back by the overshoot. For example, a bottom edge of 1100 on a screen 1080 high
				// moves y up by 20. The top and left edges are then kept inside all screens.
				int diffBottom=Screen.PrimaryScreen.Bounds.Bottom - r.Bottom;
				if(diffBottom<0){
					y+=diffBottom; 
				}
				int diffRight=Screen.PrimaryScreen.Bounds.Right - r.Right;
				if(diffRight<0){
					x+=diffRight; 
				}
				y=System.Math.Max(y, SystemInformation.VirtualScreen.Top);
				x=System.Math.Max(x, SystemInformation.VirtualScreen.Left);
				// 保存位置を優先する（Mono は Load の後で CenterScreen を適用するため）
				owner.StartPosition = FormStartPosition.Manual;
				owner.Location = new Point(x, y);
				// A width or height below 1 means no usable saved size, so the current size is
				// kept.
				if (w < 1 || h < 1) {
					owner.Size = new Size(owner.Width, owner.Height);
				} else {
					owner.Size = new Size(w, h);
				}
				// A minimized state is never restored, so the form does not start hidden in the
				// taskbar.
				if (state == FormWindowState.Minimized) {
					state = FormWindowState.Normal;
				}
				owner.WindowState = state;
			} catch {
			}
		}

		/// <summary>
		///  XMLにフォームの場所情報を保存
		/// </summary>
		/// <param name="form">親フォーム</param>
		public static void SaveLocation(Form form) {
			if (form == null) {
				return;
			}
			Form owner = GetOwnerForm(form);
			if (owner == null) {
				return;
			}
			try{
				XmlSetting setting = new XmlSetting();
				// The load result is ignored so that saving still goes ahead when no settings file
				// exists yet.
				setting.Load();
				string prefix = Path.GetDirectoryName(owner.GetType().ToString());
				string strName = owner.GetType().ToString().Substring(prefix.Length);
				// A minimized form reports an off-screen location, so the last saved position is kept.
				if (owner.WindowState != FormWindowState.Minimized) {
					setting.SetString(strName + "/" + nodeFormLeft, owner.Location.X.ToString());
					setting.SetString(strName + "/" + nodeFormTop, owner.Location.Y.ToString());
				}
				// Size is written only in the Normal state, so a maximized size never replaces the
				// saved restored size.
				if (owner.WindowState == FormWindowState.Normal) {
					setting.SetString(strName + "/" + nodeFormWidth, owner.Size.Width.ToString());
					setting.SetString(strName + "/" + nodeFormHeight, owner.Size.Height.ToString());
				}
				setting.SetString(strName + "/" + nodeState, TypeDescriptor.GetConverter(typeof(FormWindowState)).ConvertToInvariantString(owner.WindowState));
				setting.Save();
			} catch {
			}
		}
	}

}
