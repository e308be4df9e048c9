/*
 * Gives static helpers for Windows Forms font work. They enumerate or search the font families,
 * report which styles a family supports, create fonts sized in pixels and measure how large a
 * string draws on a control.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

//**************************************************************
//	フォント設定関連ユーティリティ（Windowsフォーム）
//**************************************************************
namespace Tools.Text {
	//==============================================================
	//	フォント関連ユーティリティクラス
	//==============================================================
	public class FontUtil {
		const string strClassName = "DateTime";				// クラス名
		const string strDebugTitle = strClassName + ": ";	// デバッグメッセージ出力用
		//==============================================
		//	フォントファミリー配列
		//==============================================
		public static FontFamily[] FontFamilyArray { get { return FontFamily.Families; } }

		public FontUtil() {
		}
		~FontUtil() {
		}
		//----------------------------------------------
		//	インストール済みフォントの取得
		//----------------------------------------------
		public static FontFamily[] GetInstalledFont() {
			// Families is read before the collection is disposed at the end of the using block.
			using (InstalledFontCollection pFont = new InstalledFontCollection()) {
				return pFont.Families;
			}
		}
		//----------------------------------------------
		//	検索
		//----------------------------------------------
		public static FontFamily SearchFontFamily(string name) {
			// Matches the name exactly and case-sensitively against every family, and returns null
			// when none matches.
			foreach (FontFamily family in FontFamilyArray) {
				if (family.Name.Equals(name)) {
					return family;
				}
			}
			return null;
		}
		//----------------------------------------------
		//	使用可能なスタイルの判定
		//----------------------------------------------
		public static bool CanFontStyle(FontFamily family,
					out bool regular, out bool italic, out bool bold, out bool strikeout, out bool underline
				) {
			// The outputs start false so they are defined even on failure; a null family throws
			// inside the try and the method returns false.
			regular = false;
			italic = false;
			bold = false;
			strikeout = false;
			underline = false;
			try {
				if (family.IsStyleAvailable(FontStyle.Regular)) { regular = true; }
				if (family.IsStyleAvailable(FontStyle.Italic)) { italic = true; }
				if (family.IsStyleAvailable(FontStyle.Bold)) { bold = true; }
				if (family.IsStyleAvailable(FontStyle.Strikeout)) { strikeout = true; }
				if (family.IsStyleAvailable(FontStyle.Underline)) { underline = true; }
				return true;
			}
			catch (Exception) {
			}
			return false;
		}
		public static bool CanFontStyle(FontFamily family, out bool regular, out bool italic, out bool bold) {
			bool strikeout;
			bool underline;
			return CanFontStyle(family, out regular, out italic, out bold, out strikeout, out underline);
		}
		//----------------------------------------------
		//	フォント作成
		//----------------------------------------------
		public static Font CreateFont(string name, float size, FontStyle style) {
			// The size is in pixels, not points; size 32 asks for a 32-pixel em size.
			return new Font(name, size, style, GraphicsUnit.Pixel);
		}
		public static Font CreateFont(string name, float size, bool italic, bool bold) {
			// Regular is zero, so the flags combine cleanly; both true gives Bold | Italic.
			FontStyle style = FontStyle.Regular;
			if (italic) { style |= FontStyle.Italic; }
			if (bold) { style |= FontStyle.Bold; }
			return CreateFont(name, size, style);
		}
		//----------------------------------------------
		//	Controlの指定されている文字列の描画サイズを取得
		//----------------------------------------------
		public static Size GetDrawingSize(Control ctrl, Font font, string text) {
			Size size = new Size();
			using (Graphics g = ctrl.CreateGraphics()) {
				SizeF sizeTmp = g.MeasureString(text, font);
				// MeasureString gives fractional sizes, which are rounded up, so 10.2 x 15.0
				// becomes 11 x 15.
				int w = (int) Math.Ceiling(sizeTmp.Width);
				int h = (int) Math.Ceiling(sizeTmp.Height);
				size.Width = w;
				size.Height = h;
			}
			return (size);
		}
	}
}
