/*
 * Enables visual styles and GDI-based text rendering, which must happen before any window exists,
 * then runs MainForm's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace FontImage
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
