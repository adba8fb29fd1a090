/*
 * Builds the main window with a 1000×700 client area that holds a single Uc_Main control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 棋譜並べの窓
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// 棋譜並べの窓
        /// </summary>
        public Form1()
        {
            this.Text = "棋譜並べ";
            this.ClientSize = new Size(1000, 700);

            Uc_Main uc_Main = new Uc_Main();
            // Fill docking makes the control track the window's size.
            uc_Main.Dock = DockStyle.Fill;
            this.Controls.Add(uc_Main);
        }
    }
}
