/*
 * Models a grid of 40-pixel squares at a screen location. It converts suji and dan numbers to
 * pixel rectangles and back, and draws the grid. Suji grows leftward, so suji 1 is the rightmost
 * column. Komadai reuses this with a 4×5 grid.
 */
using System.Drawing;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 将棋盤。筋は右から左へ、段は上から下へ数えます。
    /// </summary>
    public class Shogiban
    {
        /// <summary>
        /// 1マスの幅、高さ
        /// </summary>
        public const int MASU_W = 40;
        public const int MASU_H = 40;

        private int sujiCount;
        private int danCount;

        /// <summary>
        /// 左上の物理座標
        /// </summary>
        public Point Location { get; set; }

        /// <summary>
        /// 9×9 の将棋盤
        /// </summary>
        public Shogiban(int x, int y) : this(x, y, 9, 9)
        {
        }

        /// <summary>
        /// 筋の数×段の数 のマス
        /// </summary>
        protected Shogiban(int x, int y, int sujiCount, int danCount)
        {
            this.Location = new Point(x, y);
            this.sujiCount = sujiCount;
            this.danCount = danCount;
        }

        /// <summary>
        /// マスの物理座標
        /// </summary>
        public Rectangle MasuBounds(int suji, int dan)
        {
            // Subtracting suji from sujiCount counts columns from the right. On a 9-wide board at
            // X=0, suji 9 starts at 0 and suji 1 starts at 320.
            return new Rectangle(
                this.Location.X + (this.sujiCount - suji) * MASU_W,
                this.Location.Y + (dan - 1) * MASU_H,
                MASU_W,
                MASU_H);
        }

        /// <summary>
        /// 物理座標がどのマスの上か調べます。
        /// </summary>
        public bool HitMasu(int x, int y, out int suji, out int dan)
        {
            // This inverts MasuBounds: on a 9-wide board at X=0, x=330 gives 9-8=1. Integer
            // division truncates toward zero, so x=-10 still gives suji 9 and y=-10 still gives
            // dan 1.
            suji = this.sujiCount - (x - this.Location.X) / MASU_W;
            dan = (y - this.Location.Y) / MASU_H + 1;
            // A suji above sujiCount or a dan below 1 can only come from a point left of or above
            // Location, which the Location checks reject. Only the lower suji bound and the upper
            // dan bound need direct tests.
            return this.Location.X <= x && 1 <= suji && this.Location.Y <= y && dan <= this.danCount;
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Paint(Graphics g1)
        {
            for (int dan = 1; dan <= this.danCount; dan++)
            {
                for (int suji = 1; suji <= this.sujiCount; suji++)
                {
                    g1.DrawRectangle(Pens.Black, this.MasuBounds(suji, dan));
                }
            }
        }
    }
}
