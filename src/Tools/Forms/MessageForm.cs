/*
 * Shows a modal message box owned by the given window, passing every argument straight to
 * MessageBox.Show and returning the button pressed.
 */
using System.Windows.Forms;

namespace Tools.Forms {
	//==============================================================
	//	メッセージ表示
	//
	//	オーナーの上にメッセージをモーダルで表示する
	//==============================================================
	public class MessageForm {
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
			return MessageBox.Show(owner, text, caption, buttons, icon);
		}
	}
}
