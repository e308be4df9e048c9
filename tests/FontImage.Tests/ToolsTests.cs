/*
 * Exercises the Tools helpers directly. It covers XmlFile's path-based node, attribute and comment
 * editing; XmlSetting's split between per-user and initial values; and XmlLocation's window
 * bounds. It also tests ImgFile's format choice, saving and loading, and WaitCursor's nesting.
 * Every test works in its own temporary folder, which Dispose deletes recursively.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

using Tools.File;
using Tools.Forms;
using Tools.Util;

namespace FontImage.Tests {
	public class ToolsTests : IDisposable {
		readonly string dir = Path.Combine(Path.GetTempPath(), "FontImageTools-" + Guid.NewGuid().ToString("N"));

		public ToolsTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { Directory.Delete(dir, true); }

		[Fact]
		public void XmlFileNodePathsTextAttributesCommentsAndRemove() {
			XmlFile xml = new XmlFile();
			Assert.True(xml.SetNodeText("/a/b/c", "1"));
			// A missing leading slash and a doubled slash still reach /a/b/d, and the spaces
			// around " 2 " are not in the text read back.
			Assert.True(xml.SetNodeText("a//b/d", " 2 "));
			Assert.Equal("1", xml.GetSingleNodeText("/a/b/c"));
			Assert.Equal("2", xml.GetSingleNodeText("/a/b/d"));
			// The second path reuses the existing /a/b, so only one b node exists.
			Assert.Equal(1, xml.GetNodeList("/a/b").Count);

			Assert.True(xml.SetAttribute("/a/b", "k", "v"));
			// Setting an existing attribute replaces its value instead of adding a second
			// attribute.
			Assert.True(xml.SetAttribute("/a/b", "k", "w"));
			string value;
			Assert.True(xml.GetAttribute("/a/b", "k", out value));
			Assert.Equal("w", value);
			Assert.Single(xml.GetAttribute("/a/b"));
			Assert.False(xml.GetAttribute("/a/b", "x", out value));
			// A failed lookup returns false and leaves its reason in Message.
			Assert.Equal("キーが見つかりません", xml.Message);
			Assert.True(xml.RemoveAttribute("/a/b", "k"));
			Assert.Empty(xml.GetAttribute("/a/b"));

			// false puts the comment inside c, while true places it before c as a child of b, as
			// the checks after loading show.
			Assert.True(xml.SetComment("/a/b/c", "note", false));
			Assert.True(xml.SetComment("/a/b/c", "before", true));
			Assert.Equal("1", xml.GetSingleNodeText("/a/b/c"));

			string file = Path.Combine(dir, "file.xml");
			Assert.True(xml.Create());
			Assert.True(xml.Save(file));
			XmlFile loaded = new XmlFile();
			Assert.True(loaded.Load(file));
			Assert.Equal("2", loaded.GetSingleNodeText("/a/b/d"));
			Assert.Equal("before", loaded.GetSingleNode("/a/b/comment()").Value);
			Assert.Equal("note", loaded.GetSingleNode("/a/b/c/comment()").Value);

			Assert.True(loaded.RemoveNode("/a/b/c"));
			Assert.Null(loaded.GetSingleNodeText("/a/b/c"));
			Assert.Equal("ノードが見つかりません", loaded.Message);
			// Once the node is gone, a second removal returns false, and its sibling d is
			// untouched.
			Assert.False(loaded.RemoveNode("/a/b/c"));
			Assert.Equal("2", loaded.GetSingleNodeText("/a/b/d"));

			// A missing file returns false and sets a non-empty Message.
			Assert.False(loaded.Load(Path.Combine(dir, "missing.xml")));
			Assert.NotEqual("", loaded.Message);
		}

		[Fact]
		public void XmlSettingKeepsUserAndInitialValuesApart() {
			string file = Path.Combine(dir, "setting.xml");
			XmlSetting setting = new XmlSetting(file);
			// Load returns false while the settings file does not exist yet.
			Assert.False(setting.Load());
			setting.NodePath = "/Group/";
			Assert.True(setting.SetString("Item", "user"));
			// "/Group/", "Group" and "/Item/" resolve to the same nodes, so surrounding slashes
			// make no difference.
			Assert.True(setting.SetInitialString("/Item/", "initial"));
			Assert.True(setting.Save());

			XmlFile xml = new XmlFile();
			Assert.True(xml.Load(file));
			string root = "/root/" + SysInfo.ExeName + "/";
			// User values sit under root/ExeName/UserName, and initial values under
			// root/ExeName/InitialSetting, with the same group path below each.
			Assert.Equal("user", xml.GetSingleNodeText(root + SysInfo.UserName + "/Group/Item"));
			Assert.Equal("initial", xml.GetSingleNodeText(root + "InitialSetting/Group/Item"));

			XmlSetting reread = new XmlSetting(file);
			Assert.True(reread.Load());
			reread.NodePath = "Group";
			Assert.Equal("user", reread.GetString("Item"));
			Assert.Equal("initial", reread.GetInitialString("Item"));
			Assert.Null(reread.GetString("Other"));
			Assert.Equal("ノードが見つかりません", reread.Message);
		}

		[Fact]
		public void XmlLocationSavesBoundsAndDeviceNameToAFile() {
			string file = Path.Combine(dir, "location.xml");
			using (Form form = new Form()) {
				// Manual start position stops Show from moving the form, so the bounds stay as
				// set.
				form.StartPosition = FormStartPosition.Manual;
				form.Show();
				form.Bounds = new Rectangle(30, 40, 400, 300);
				Assert.True(XmlLocation.SaveLocation(form, file));
			}
			using (Form form = new Form()) {
				form.StartPosition = FormStartPosition.Manual;
				form.Show();
				Assert.True(XmlLocation.LoadLocation(form, file));
				Assert.Equal(new Rectangle(30, 40, 400, 300), form.Bounds);
			}

			// 別のディスプレイで保存された位置は使わずに左上へ
			XmlLocation location = new XmlLocation(file);
			// SaveLocation stores its record under ExeName/UserName, so this instance reads the
			// same record.
			location.NodePath = SysInfo.ExeName + "/" + SysInfo.UserName;
			Assert.True(location.Load());
			Assert.Equal(400, location.Width);
			// A device name that matches no display makes LoadLocation move the form to 0,0 but
			// keep the saved size.
			location.DeviceName = "other";
			Assert.True(location.Save());
			using (Form form = new Form()) {
				form.StartPosition = FormStartPosition.Manual;
				form.Show();
				Assert.True(XmlLocation.LoadLocation(form, file));
				Assert.Equal(new Point(0, 0), form.Location);
				Assert.Equal(new Size(400, 300), form.Size);
			}

			// A missing file returns false, even for a form that was never shown.
			Assert.False(XmlLocation.LoadLocation(new Form(), Path.Combine(dir, "missing.xml")));
		}

		[Fact]
		public void WhatImageFormatByExtensionIgnoringCase() {
			// The extension is matched case-insensitively, JPEG and jpg map to the same format,
			// and an unknown or missing extension gives null.
			Assert.Equal(ImageFormat.Png, ImgFile.WhatImageFormat("a.Png"));
			Assert.Equal(ImageFormat.Jpeg, ImgFile.WhatImageFormat(@"dir/a.JPEG"));
			Assert.Equal(ImageFormat.Jpeg, ImgFile.WhatImageFormat("a.jpg"));
			Assert.Equal(ImageFormat.Tiff, ImgFile.WhatImageFormat("a.tiff"));
			Assert.Equal(ImageFormat.Gif, ImgFile.WhatImageFormat("a.GIF"));
			Assert.Equal(ImageFormat.Bmp, ImgFile.WhatImageFormat("a.bmp"));
			Assert.Null(ImgFile.WhatImageFormat("a.txt"));
			Assert.Null(ImgFile.WhatImageFormat("a"));
		}

		[Fact]
		public void SaveImageUsesJpegQualityAndRejectsUnknownFormats() {
			using (Bitmap bmp = ImgFile.CreateBitmap(64, 64)) {
				using (Graphics g = Graphics.FromImage(bmp)) {
					// Coloured diagonal lines give JPEG detail to compress, so quality 5 yields a
					// smaller file than quality 100.
					for (int i = 0; i < 64; i += 4) { g.DrawLine(new Pen(Color.FromArgb(i * 4, 255 - i * 4, i)), 0, i, 63, 63 - i); }
				}
				string low = Path.Combine(dir, "low.jpg");
				string high = Path.Combine(dir, "high.jpg");
				ImgFile.SaveImage(low, bmp, 5);
				ImgFile.SaveImage(high, bmp, 100);
				Assert.True(new FileInfo(low).Length < new FileInfo(high).Length);

				// Assert.Throws requires exactly Exception, not a subtype, carrying this message.
				Exception ex = Assert.Throws<Exception>(() => ImgFile.SaveImage(Path.Combine(dir, "a.txt"), bmp));
				Assert.Equal("未対応の形式です", ex.Message);

				// LoadImage は読み込んだファイルを開いたままにしない
				Bitmap loaded = ImgFile.LoadImage(high);
				// The delete only succeeds if LoadImage has released the file, and the bitmap
				// still reports its width afterwards.
				System.IO.File.Delete(high);
				Assert.Equal(64, loaded.Width);
				loaded.Dispose();
			}
		}

		[Fact]
		public void WaitCursorRestoresOnlyAtTheOutermostEnd() {
			Cursor.Current = Cursors.Default;
			WaitCursor wait = new WaitCursor();
			wait.Start();
			// Starts nest: two Starts need two Ends before the default cursor returns.
			wait.Start();
			Assert.Equal(Cursors.WaitCursor, Cursor.Current);
			wait.End();
			Assert.Equal(Cursors.WaitCursor, Cursor.Current);
			wait.End();
			Assert.Equal(Cursors.Default, Cursor.Current);

			wait.Start();
			wait.Start();
			// End(true) restores the cursor at once, even with two Starts still open.
			wait.End(true);
			Assert.Equal(Cursors.Default, Cursor.Current);
		}
	}
}
