/*
 * Shows the wait cursor for nested Start/End pairs: only the first Start saves the current cursor
 * and shows the wait cursor, and the End that brings the count to zero restores it.
 */
using System.Windows.Forms;

namespace Tools.Forms {
	//==============================================================
	//	ウエイトカーソル管理
	//
	//	Start時にマウスカーソルをウエイトに変更する
	//	End時（スタックされているなら最後）にマウスカーソルを戻す
	//==============================================================
	public class WaitCursor {
		private Cursor	BeforeCursor;	// ウエイト前のマウスカーソル
		private int		CursorCount;	// カウンタ
		//----------------------------------------------
		//	コンストラクタ
		//----------------------------------------------
		public WaitCursor() {
		}
		//----------------------------------------------
		//	ウエイトの開始
		//----------------------------------------------
		public void Start() {
			CursorCount++;
			if( CursorCount > 1 ) { return; }
			if( BeforeCursor != null ) { return; }
			BeforeCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}
		//----------------------------------------------
		//	ウエイトの終了
		//----------------------------------------------
		public void End() {
			End( false );	// Count基本終了
		}
		/// <summary>
		/// End(true) restores at once whatever the count; an End with no Start drops the count
		/// below 1, so it also resets to 0.
		/// </summary>
		public void End(bool mode) {
			if ( !mode ) {
				CursorCount--;
				if ( CursorCount > 0 ) { return; }
			}
			CursorCount = 0;
			if( BeforeCursor != null ) {
				Cursor.Current = BeforeCursor;
				BeforeCursor = null;
			}
		}
	}
}
