using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

using Tools.Util;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FontImage.Tests {
	public class MainFormTests : IDisposable {
		// 設定ファイルはテストホストの実行ファイルの横に作られる
		static readonly string settingFile = Path.ChangeExtension(SysInfo.ExePath, ".xml");

		public MainFormTests() { System.IO.File.Delete(settingFile); }
		public void Dispose() { System.IO.File.Delete(settingFile); }

		static T Find<T>(Form form, string name) where T : Control {
			return (T)form.Controls.Find(name, true)[0];
		}

		static MainForm Open() {
			MainForm form = new MainForm();
			form.Show();
			Application.DoEvents();
			return form;
		}

		[Fact]
		public void StartFillsFontListAndDrawsPreview() {
			using (MainForm form = Open()) {
				ListBox list = Find<ListBox>(form, "listFont");
				Assert.Equal(System.Drawing.FontFamily.Families.Length, list.Items.Count);
				// UI フォントがリストにあればそれ、なければ先頭が選ばれる
				string ui = Find<Label>(form, "labelComment").Font.Name;
				Assert.Equal(list.Items.Contains(ui) ? list.Items.IndexOf(ui) : 0, list.SelectedIndex);
				Assert.Equal("32", Find<ComboBox>(form, "comboSize").Text);
				Assert.False(Find<Label>(form, "labelMessage").Visible);
				PictureBox picture = Find<PictureBox>(form, "pictureBox");
				Assert.NotNull(picture.Image);
				Assert.Equal(picture.Image.Width.ToString(), Find<Label>(form, "labelWSize").Text);
				Assert.Equal(picture.Image.Height.ToString(), Find<Label>(form, "labelHSize").Text);
				Assert.Equal(Find<Label>(form, "labelWSize").Text, Find<Label>(form, "labelWFile").Text);
				Assert.True(Find<Button>(form, "buttonSave").Enabled);
			}
		}
	}
}
