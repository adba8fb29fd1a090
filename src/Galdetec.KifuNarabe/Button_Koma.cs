/*
 * A piece button that keeps its place and kind in a Process and paints itself. It fills the last
 * moved piece with orange, turns gote pieces upside down and skips pieces in the bag.
 */
using System.Drawing;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 駒のボタン
    /// </summary>
    public class Button_Koma : Button2
    {
        /// <summary>
        /// 駒の置き場、筋、段、種類、先後
        /// </summary>
        public Process Masu { get; set; }

        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        public bool Selected
        {
            get { return this.Select; }
            set { this.Select = value; }
        }

        /// <summary>
        /// 最後に動いた駒かどうか
        /// </summary>
        public bool Moved { get; set; }

        /// <summary>
        /// 駒のボタン
        /// </summary>
        public Button_Koma(Okiba okiba, KomaSyurui syurui, int suji, int dan, int srcSuji, int srcDan, Sengo sengo)
        {
            // The okiba and the kind are each passed twice, filling two parameters apiece.
            this.Masu = new Process(sengo, okiba, okiba, suji, dan, srcSuji, srcDan, syurui, syurui);
            this.FontSize = 20.0F;
        }

        /// <summary>
        /// 描画。後手の駒は逆さに、駒袋の駒は描きません。
        /// </summary>
        public new void Paint(Graphics g1)
        {
            if (Okiba.KOMABUKURO == this.Masu.Okiba)
            {
                return;
            }

            // The label is refreshed from Masu on every paint, so changes to Masu show at the next
            // redraw.
            this.Text = this.Masu.Text_Label;
            if (this.Moved)
            {
                g1.FillRectangle(Brushes.Orange, this.Bounds);
            }
            if (Sengo.GOTE == this.Masu.Sengo)
            {
                // Rotation about the origin maps p to -p, so this offset lands the flipped piece
                // on its own bounds. For example, X=100 and W=40 map the x range 100..140 to
                // 140..100.
                g1.TranslateTransform(this.Bounds.X * 2 + this.Bounds.Width, this.Bounds.Y * 2 + this.Bounds.Height);
                g1.RotateTransform(180.0F);
            }
            base.Paint(g1);
            // This undoes the flip so that later drawing on the same Graphics is not turned.
            g1.ResetTransform();
        }
    }
}
