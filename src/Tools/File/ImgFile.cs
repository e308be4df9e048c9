/*
 * Loads, creates and saves System.Drawing bitmaps, and picks the output format from the file
 * extension. LoadImage returns an in-memory copy of the file's image with its property items, so
 * the caller owns the result and must dispose it. SaveImage chooses the format by extension and
 * sends JPEG with a positive quality to an encoder-parameter save. The PNG and GIF variants take a
 * colour to make transparent; the GIF one builds its own 8-bit palette by exact colour matching,
 * with the transparent colour fixed at entry 16.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Tools.File {
	public class ImgFile {
		//----------------------------------------------
		//	色数に応じたパレット取得
		//----------------------------------------------
		protected static ColorPalette GetColorPalette(uint nColors) {
			// Up to 2 colours gives 1bpp, 3 to 16 gives 4bpp and more than 16 gives 8bpp;
			// SaveImageGif asks for 256, so it gets the 8bpp palette.
			PixelFormat	nPixelFormat = PixelFormat.Format1bppIndexed;
			if( nColors > 2 ) { nPixelFormat = PixelFormat.Format4bppIndexed; }
			if( nColors > 16 ) { nPixelFormat = PixelFormat.Format8bppIndexed; }
			ColorPalette cp;
			// The 1x1 bitmap exists only to read a default palette of that format, taken before
			// the bitmap is disposed.
			using( Bitmap bmp = new Bitmap(1, 1, nPixelFormat) ) {
				cp = bmp.Palette;
			}
			return cp;
		}

		//----------------------------------------------
		//	拡張子によるイメージフォーマットの判定
		//----------------------------------------------
		public static ImageFormat WhatImageFormat(string file) {
			//----------------------------------------------
			//	拡張子をチェックして、フォーマットを判定する
			//----------------------------------------------
			ImageFormat imageformat = null;
			// Upper-casing makes the match case-insensitive, so ".Jpg" and ".JPG" both work; a
			// name with no extension gives an empty string and falls to default.
			string ext = Path.GetExtension(file).ToUpper();
			switch (ext) {
			case ".BMP":	{ imageformat = ImageFormat.Bmp;	break; }
			case ".JPG":	{ imageformat = ImageFormat.Jpeg;	break; }
			case ".JPEG":	{ imageformat = ImageFormat.Jpeg;	break; }
			case ".PNG":	{ imageformat = ImageFormat.Png;	break; }
			case ".GIF":	{ imageformat = ImageFormat.Gif;	break; }
			case ".TIF":	{ imageformat = ImageFormat.Tiff;	break; }
			case ".TIFF":	{ imageformat = ImageFormat.Tiff;	break; }
			default: break;
			}
			return imageformat;
		}

		//----------------------------------------------
		//	指定されたサイズでビットマップを生成する
		//----------------------------------------------
		public static Bitmap CreateBitmap(int width, int height) {
			// 24bpp RGB has no alpha channel, so transparency has to come from the PNG or GIF
			// savers.
			PixelFormat pixelFormat = PixelFormat.Format24bppRgb;
			return new Bitmap(width, height, pixelFormat);
		}

		//----------------------------------------------
		//	ファイルを読み込み、BitmapでImage（Bitmap）を返す
		//	その他の形式のファイルはすべてBitmap形式に変換
		//	（読込み元のBitmapはここで解放して返す）
		//----------------------------------------------
		public static Bitmap LoadImage(string file) {
			Bitmap loadBmp = null;
			try {
				// A bitmap opened from a file keeps that file locked while it lives, so it is
				// copied into a new in-memory bitmap and disposed straight after.
				loadBmp = new Bitmap(file);
				Bitmap bmp = new Bitmap(loadBmp);
				foreach( PropertyItem prop in loadBmp.PropertyItems ) { bmp.SetPropertyItem(prop); }
				loadBmp.Dispose();
				loadBmp = bmp;
				return loadBmp;
			}
			catch(Exception ex) {
				if(loadBmp != null) {
					loadBmp.Dispose();
					loadBmp = null;
				}
				throw ex;
			}
		}
		//----------------------------------------------
		//	ファイルを保存する
		//	Jpeg
		//----------------------------------------------
		public static void SaveImage(string file, Bitmap bmp, int quality) {
			ImageFormat imageformat = WhatImageFormat(file);
			// Example: "out.jpg" with quality 80 goes to SaveImageJpeg, "out.png" with 80 ignores
			// the quality, and "out.txt" throws here before anything is written.
			if(imageformat == null) { throw new Exception("未対応の形式です"); }
			if(imageformat == ImageFormat.Jpeg && quality > 0) {
				SaveImageJpeg(file, bmp, quality);
				return;
			}
			bmp.Save(file, imageformat);
		}
		/// <summary>
		/// Quality 0 means JPEG files are saved with the encoder's default settings.
		/// </summary>
		public static void SaveImage(string file, Bitmap bmp) {
			SaveImage(file, bmp, 0);
		}
		public static void SaveImageJpeg(string file, Bitmap bmp, int quality) {
			bool result = false;
			try {
				ImageCodecInfo codecJpeg = null;
				//--------------------------------------------------
				//	イメージコーデックから jpeg 用のコーデックを取る
				//--------------------------------------------------
				foreach (ImageCodecInfo i in ImageCodecInfo.GetImageEncoders()) {
					// If no encoder has the JPEG format GUID, result stays false and the plain
					// save below is used.
					if (i.FormatID == ImageFormat.Jpeg.Guid) { codecJpeg = i; break; }
				}
				//--------------------------------------------------
				//	Jpeg用のプロパティ圧縮率を指定してセーブ実行
				//--------------------------------------------------
				if (codecJpeg != null) {
					// The Quality parameter is built from a long; the value is passed as given,
					// without clamping.
					long nQuality = quality;
					// Encoder.Qualityに対応するパラメータを作成
					EncoderParameter ep = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, nQuality);
					// エンコーダパラメータコレクションを作成
					EncoderParameters ecs = new EncoderParameters(1);
					ecs.Param[0] = ep;
					bmp.Save(file, codecJpeg, ecs);
					result = true;
				}
			}
			catch { }
			// An encoder save that threw, with the exception swallowed above, also ends here and
			// falls back to a default JPEG save, which can itself throw.
			if (!result) {
				bmp.Save(file, ImageFormat.Jpeg);
			}
		}
		public static void SaveImagePng(string file, Bitmap bmp, Color color) {
			//------------------------------
			//	透過色（color）
			//------------------------------
			using (Bitmap bmpTemp = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb)) {
				//----------------------------------------------
				//	background 描画
				//	描画クラス（Graphics）で塗りつぶし
				//----------------------------------------------
				using( Graphics grp = Graphics.FromImage(bmpTemp) ) {
					grp.PageUnit = GraphicsUnit.Pixel;
					grp.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
				}
				// Drawing onto the 32bpp ARGB copy gives MakeTransparent an alpha channel to
				// clear; every pixel equal to color becomes fully transparent, and the caller's
				// bitmap is not changed.
				bmpTemp.MakeTransparent(color);
				bmpTemp.Save(file, ImageFormat.Png);
			}
		}
		public static void SaveImagePng(string file, Bitmap bmp) {
			//------------------------------
			//	透過色无し
			//------------------------------
			bmp.Save(file, ImageFormat.Png);
		}
		public static void SaveImageGif(string file, Bitmap bmp) {
			bmp.Save(file, ImageFormat.Gif);
		}
		//  透過色を指定してGif出力
		public static void SaveImageGif(string file, Bitmap bmp, Color color) {
			//----------------------------------------------
			//	256色に制約
			//----------------------------------------------
			Bitmap bmpTemp = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format8bppIndexed);
			try {
				ColorPalette palette = GetColorPalette(256);

				//--------------------------------------------------
				//	パレット内に透過色と同じ色があれば透明に変更
				//--------------------------------------------------
				for (int i = 0; i < palette.Entries.Length; i++) {
					// Only the first default entry with the same RGB is made transparent; alpha is
					// ignored in the comparison.
					Color palettecolor = palette.Entries[i];
					if (palettecolor.R == color.R && palettecolor.G == color.G && palettecolor.B == color.B) {
						// 透明に変更
						palette.Entries[i] = Color.FromArgb(0, palettecolor.R, palettecolor.G, palettecolor.B);
						break;
					}
				}
				//--------------------------------------------------
				//	透過色をパレットの16番に設定
				//--------------------------------------------------
				int index = 16;
				// After this, index is 17, so entries 0 to 16 are the starting search range and
				// new colours are appended from 17 on.
				palette.Entries[index] = Color.FromArgb(0, color.R, color.G, color.B);
				index++;

				//----------------------------------------------
				//	独自アルゴリズムでパレットに一致するカラーを配列に登録
				//----------------------------------------------
				using (Bitmap bmp32 = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb)) {
					using (Graphics grp = Graphics.FromImage(bmp32)) {
						grp.PageUnit = GraphicsUnit.Pixel;
						grp.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
					}
					//------------------------------
					//	ビットロック
					//------------------------------
					Rectangle rect = new Rectangle(0, 0, bmp32.Width, bmp32.Height);
					BitmapData data = bmpTemp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
					IntPtr ptr = data.Scan0;
					unsafe {
						byte* l;
						// With a negative stride, l is moved to Scan0 plus Stride times (Height -
						// 1), and rows are then stepped with the absolute stride.
						if (data.Stride > 0) { l = (byte*) ptr.ToPointer(); }
						else { l = (byte*) ptr.ToPointer() + data.Stride * (bmpTemp.Height - 1); }
						uint stride = (uint) Math.Abs(data.Stride);
						//----------------------------
						//	カラーマッチ
						//----------------------------
						for (int y = 0; y < bmp32.Height; y++) {
							for (int x = 0; x < bmp32.Width; x++) {
								Color rgb = bmp32.GetPixel(x, y);
								// In 8bpp indexed data each pixel is one byte holding its palette
								// index.
								byte* pPixelBit = l + (y * stride) + x;
								byte c = 0;
								bool isFind = false;
								// Only entries below index are searched, and alpha is ignored.
								// Example: a pixel of the transparent colour maps to 16, unless an
								// entry from 0 to 15 has the same RGB and is found first.
								for (int i = 0; i < index; i++) {
									Color palettorColor = palette.Entries[i];
									if (palettorColor.R == rgb.R && palettorColor.G == rgb.G && palettorColor.B == rgb.B) {
										c = (byte) i;
										isFind = true;
										break;
									}
								}
								// A new colour is appended with its own alpha while there is room;
								// once all 256 entries are used, c stays 0 and unmatched pixels
								// take entry 0.
								if (!isFind && index < palette.Entries.Length) {
									c = (byte) index;
									palette.Entries[index] = Color.FromArgb(rgb.A, rgb.R, rgb.G, rgb.B);
									index++;
								}
								*pPixelBit = c;
							}
						}
					}
					bmpTemp.UnlockBits(data);
				}
				// Bitmap.Palette returns a copy, so the edited palette takes effect only when it
				// is assigned back here.
				bmpTemp.Palette = palette;
				bmpTemp.Save(file, ImageFormat.Gif);
			}
			finally {
				if(bmpTemp != null) {
					bmpTemp.Dispose();
					bmpTemp = null;
				}
			}
		}
	}
}
