/*
 * Drives a real MainForm through its child controls, found by name, and checks the preview sizes,
 * messages, saved image files, clipboard and stored settings that result. Private steps with no
 * control to click, SaveImage and the key handlers, are called by reflection. Each test gets a
 * fresh instance with its own temporary folder for saved images. The settings file beside the test
 * host is deleted before and after every test, so each form starts from its defaults unless the
 * test itself closed an earlier form. The assembly attribute makes test classes run one at a time
 * rather than in parallel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using Tools.Util;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FontImage.Tests {
	/// <summary>
	/// xUnit builds a new instance for every test, so the constructor and Dispose wrap each test on
	/// its own.
	/// </summary>
	public class MainFormTests : IDisposable {
		// 設定ファイルはテストホストの実行ファイルの横に作られる
		static readonly string settingFile = Path.ChangeExtension(SysInfo.ExePath, ".xml");
		/// <summary>
		/// A GUID in the folder name keeps one test's saved files apart from every other test's
		/// files.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "FontImageTests-" + Guid.NewGuid().ToString("N"));

		public MainFormTests() {
			// File.Delete does not throw when the file is absent, so this works on the first run
			// too.
			System.IO.File.Delete(settingFile);
			Directory.CreateDirectory(dir);
		}
		public void Dispose() {
			System.IO.File.Delete(settingFile);
			// The recursive delete also removes every image file the test saved.
			Directory.Delete(dir, true);
		}

		static T Find<T>(Form form, string name) where T : Control {
			// Passing true searches nested containers. The [0] throws if no control has that name,
			// and the cast throws if the control is of another type.
			return (T)form.Controls.Find(name, true)[0];
		}

		static MainForm Open() {
			MainForm form = new MainForm();
			form.Show();
			// Pumps the queued window messages so work triggered by showing the form is done
			// before the test reads any control.
			Application.DoEvents();
			return form;
		}

		static int Number(Form form, string label) {
			// int.Parse throws on an empty label, so this is only used while the preview is valid.
			return int.Parse(Find<Label>(form, label).Text);
		}

		// ファイルダイアログの後の手順（SaveImage）を直接呼ぶ
		static void SaveImage(MainForm form, string file, string text, int zoom) {
			// The arguments must match SaveImage's order: file, text, zoom. An exception thrown
			// inside arrives wrapped in TargetInvocationException.
			typeof(MainForm).GetMethod("SaveImage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { file, text, zoom });
		}

		static bool HasPixel(Bitmap bmp, Color color) {
			for (int y = 0; y < bmp.Height; y++) {
				for (int x = 0; x < bmp.Width; x++) {
					// Compares ARGB values because a named Color and a pixel read back with the
					// same channels are not equal under Color's own equality.
					if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb()) { return true; }
				}
			}
			return false;
		}

		[Fact]
		public void StartFillsFontListAndDrawsPreview() {
			using (MainForm form = Open()) {
				ListBox list = Find<ListBox>(form, "listFont");
				Assert.Equal(FontFamily.Families.Length, list.Items.Count);
				// UI フォントがリストにあればそれ、なければ先頭が選ばれる
				string ui = Find<Label>(form, "labelComment").Font.Name;
				// The expected index is the UI font's position in the list, or 0 when the list
				// lacks it.
				Assert.Equal(list.Items.Contains(ui) ? list.Items.IndexOf(ui) : 0, list.SelectedIndex);
				Assert.Equal("32", Find<ComboBox>(form, "comboSize").Text);
				Assert.False(Find<Label>(form, "labelMessage").Visible);
				PictureBox picture = Find<PictureBox>(form, "pictureBox");
				Assert.NotNull(picture.Image);
				Assert.Equal(picture.Image.Width, Number(form, "labelWSize"));
				Assert.Equal(picture.Image.Height, Number(form, "labelHSize"));
				// At the startup zoom, the file width equals the preview width.
				Assert.Equal(Number(form, "labelWSize"), Number(form, "labelWFile"));
				Assert.True(Find<Button>(form, "buttonSave").Enabled);
			}
		}

		[Fact]
		public void PreviewFollowsSizeBoldTextAndRedraw() {
			using (MainForm form = Open()) {
				int width = Number(form, "labelWSize");
				ComboBox size = Find<ComboBox>(form, "comboSize");
				size.SelectedIndex = size.Items.IndexOf("48");
				Assert.True(Number(form, "labelWSize") > width);
				Assert.True(Number(form, "labelHSize") > 32);

				width = Number(form, "labelWSize");
				Find<CheckBox>(form, "checkBold").Checked = true;
				Assert.NotEqual(width, Number(form, "labelWSize"));

				// 入力による変更は Modified を立てる
				TextBox text = Find<TextBox>(form, "textText");
				width = Number(form, "labelWSize");
				text.Text = "A";
				// Setting Text from code leaves Modified false, so it is raised here to imitate
				// typing. The form then redraws and clears it.
				text.Modified = true;
				Assert.True(Number(form, "labelWSize") < width);
				Assert.False(text.Modified);

				width = Number(form, "labelWSize");
				text.Text = "AAAA";
				// This change is made without Modified, and the Redraw click is what brings the
				// preview up to date.
				Find<Button>(form, "buttonRedraw").PerformClick();
				Assert.True(Number(form, "labelWSize") > width);
				Assert.Equal(Number(form, "labelWSize"), Find<PictureBox>(form, "pictureBox").Image.Width);
			}
		}

		[Fact]
		public void BadInputShowsMessageAndDisablesSave() {
			using (MainForm form = Open()) {
				Label message = Find<Label>(form, "labelMessage");
				Button save = Find<Button>(form, "buttonSave");
				Button redraw = Find<Button>(form, "buttonRedraw");
				TextBox text = Find<TextBox>(form, "textText");
				ComboBox size = Find<ComboBox>(form, "comboSize");

				// Whitespace-only text counts as missing text.
				text.Text = "  ";
				redraw.PerformClick();
				Assert.True(message.Visible);
				Assert.Equal("テキストが未入力です。", message.Text);
				Assert.False(save.Enabled);
				// The size label is emptied, which is why Text is compared here instead of calling
				// Number.
				Assert.Equal("", Find<Label>(form, "labelWSize").Text);

				text.Text = "Aa";
				size.Text = "";
				redraw.PerformClick();
				Assert.Equal("サイズを指定して下さい。", message.Text);
				Assert.False(save.Enabled);

				// A value with a non-digit gets its own message, separate from the empty-size
				// message.
				size.Text = "3a";
				redraw.PerformClick();
				Assert.Equal("サイズを正しく指定して下さい。", message.Text);
				Assert.False(save.Enabled);

				size.Text = "20";
				redraw.PerformClick();
				Assert.False(message.Visible);
				Assert.True(save.Enabled);
			}
		}

		[Fact]
		public void SizeAndZoomTakeDigitsOnly() {
			using (MainForm form = Open()) {
				foreach (string handler in new string[] { "comboSize_KeyPress", "comboZoom_KeyPress" }) {
					MethodInfo method = typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
					foreach (char c in "a.-") {
						KeyPressEventArgs e = new KeyPressEventArgs(c);
						// The handlers are called with a null sender, so they must not rely on it.
						method.Invoke(form, new object[] { null, e });
						Assert.True(e.Handled);
					}
					// Digits, backspace and Enter pass through. Letters, the dot and the minus
					// sign were marked Handled above.
					foreach (char c in "09\b\r") {
						KeyPressEventArgs e = new KeyPressEventArgs(c);
						method.Invoke(form, new object[] { null, e });
						Assert.False(e.Handled);
					}
				}
			}
		}

		[Fact]
		public void ZoomMultipliesOutputSize() {
			using (MainForm form = Open()) {
				ComboBox zoom = Find<ComboBox>(form, "comboZoom");
				zoom.SelectedIndex = zoom.Items.IndexOf("3");
				// With zoom 3, a 40 x 45 preview gives a 120 x 135 file.
				Assert.Equal(Number(form, "labelWSize") * 3, Number(form, "labelWFile"));
				Assert.Equal(Number(form, "labelHSize") * 3, Number(form, "labelHFile"));
			}
		}

		[Fact]
		public void ColoursGoIntoSavedFileAndResetRestoresThem() {
			using (MainForm form = Open()) {
				Label color = Find<Label>(form, "labelColor");
				Color fore = color.ForeColor;
				Color back = color.BackColor;
				// 色ダイアログで選ばれた後の手順
				color.ForeColor = Color.Red;
				color.BackColor = Color.Blue;
				string file = Path.Combine(dir, "color.bmp");
				SaveImage(form, file, "M", 1);
				using (Bitmap bmp = new Bitmap(file)) {
					// The corner pixel shows the background, and a red pixel anywhere shows the
					// text was drawn in the fore colour.
					Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
					Assert.True(HasPixel(bmp, Color.Red));
				}

				// Reset brings back the colours held at startup and redraws the preview in them.
				Find<Button>(form, "buttonColorReset").PerformClick();
				Assert.Equal(fore, color.ForeColor);
				Assert.Equal(back, color.BackColor);
				Bitmap preview = (Bitmap)Find<PictureBox>(form, "pictureBox").Image;
				Assert.Equal(back.ToArgb(), preview.GetPixel(0, 0).ToArgb());
				Assert.True(HasPixel(preview, fore));
			}
		}

		[Fact]
		public void SaveWritesEachFormatAtZoomedSize() {
			using (MainForm form = Open()) {
				string[] exts = { ".bmp", ".gif", ".png", ".tif", ".jpg" };
				ImageFormat[] formats = { ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Png, ImageFormat.Tiff, ImageFormat.Jpeg };
				// The trimmed box text is saved at zoom 2, so the expected size is twice the
				// preview size.
				string text = Find<TextBox>(form, "textText").Text.Trim();
				int width = Number(form, "labelWSize") * 2;
				int height = Number(form, "labelHSize") * 2;
				for (int i = 0; i < exts.Length; i++) {
					string file = Path.Combine(dir, "save" + exts[i]);
					SaveImage(form, file, text, 2);
					using (Image image = Image.FromFile(file)) {
						// ImageFormat instances are compared by Guid, because only the Guid
						// identifies the format actually written.
						Assert.Equal(formats[i].Guid, image.RawFormat.Guid);
						// A 10 percent margin is allowed; for example, a width of 100 accepts 90
						// through 110.
						Assert.InRange(image.Width, width * 9 / 10, width * 11 / 10);
						Assert.InRange(image.Height, height * 9 / 10, height * 11 / 10);
					}
				}
			}
		}

		[Fact]
		public void TransparentBackgroundForPngAndGif() {
			using (MainForm form = Open()) {
				Find<CheckBox>(form, "checkTrans").Checked = true;
				string png = Path.Combine(dir, "trans.png");
				SaveImage(form, png, "M", 1);
				using (Bitmap bmp = new Bitmap(png)) {
					// With Trans checked, a PNG's background pixel is fully transparent, while the
					// text keeps the fore colour.
					Assert.Equal(0, bmp.GetPixel(0, 0).A);
					Assert.True(HasPixel(bmp, Find<Label>(form, "labelColor").ForeColor));
				}
				string gif = Path.Combine(dir, "trans.gif");
				SaveImage(form, gif, "M", 1);
				using (Image image = Image.FromFile(gif)) {
					// For GIF, only the file's format is checked.
					Assert.Equal(ImageFormat.Gif.Guid, image.RawFormat.Guid);
				}
			}
		}

		[Fact]
		public void CopiesFontNameToClipboard() {
			using (MainForm form = Open()) {
				ListBox list = Find<ListBox>(form, "listFont");
				// The last item is picked so the copied name differs from the startup choice.
				list.SelectedIndex = list.Items.Count - 1;
				Find<Button>(form, "buttonClipCopy").PerformClick();
				Assert.Equal(list.SelectedItem.ToString(), Clipboard.GetText());
			}
		}

		[Fact]
		public void ExitWritesSettingsThatTheNextStartReads() {
			// There is no using block here, because Exit disposes the form itself.
			MainForm form = Open();
			ComboBox size = Find<ComboBox>(form, "comboSize");
			size.SelectedIndex = size.Items.IndexOf("48");
			Find<CheckBox>(form, "checkBold").Checked = true;
			Find<CheckBox>(form, "checkItalic").Checked = true;
			Find<Label>(form, "labelColor").ForeColor = Color.Green;
			Find<Label>(form, "labelColor").BackColor = Color.Yellow;
			Find<Button>(form, "buttonExit").PerformClick();
			// Lets the close started by Exit finish before the disposal and the settings file are
			// checked.
			Application.DoEvents();
			Assert.True(form.IsDisposed);
			Assert.True(System.IO.File.Exists(settingFile));

			// A second form, started after the first one closed, must read the values the first
			// one wrote.
			using (form = Open()) {
				Assert.Equal("48", Find<ComboBox>(form, "comboSize").Text);
				Assert.True(Find<CheckBox>(form, "checkBold").Checked);
				Assert.True(Find<CheckBox>(form, "checkItalic").Checked);
				Assert.Equal(Color.Green.ToArgb(), Find<Label>(form, "labelColor").ForeColor.ToArgb());
				Assert.Equal(Color.Yellow.ToArgb(), Find<Label>(form, "labelColor").BackColor.ToArgb());
			}
		}

		[Fact]
		public void WindowPositionAndSizeComeBack() {
			MainForm form = Open();
			form.Location = new Point(40, 50);
			form.Size = new Size(700, 450);
			Application.DoEvents();
			// A plain Close, without the Exit button, must also store the bounds.
			form.Close();

			using (form = Open()) {
				Assert.Equal(new Point(40, 50), form.Location);
				Assert.Equal(new Size(700, 450), form.Size);
			}
		}
	}
}
