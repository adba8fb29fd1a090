/*
 * Models a rectangular on-screen button that paints itself with GDI+ and tracks two states from
 * mouse coordinates: Light, which follows whether the pointer is inside Bounds, and Select, which
 * a press sets. HitByMouse is the one hit test the other mouse methods share. Selection is a
 * two-step handshake: SelectByMouse sets Select and SelectFirstTouch together, the first
 * DeselectByMouse hit only clears SelectFirstTouch, and a later hit clears Select. The handshake
 * only works when SelectByMouse runs before DeselectByMouse.
 */
using System;
using System.Drawing;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// ボタン
    /// </summary>
    public class Button2
    {
        /// <summary>
        /// 表示文字列
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 物理座標
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// ライトが点灯しているかどうか
        /// </summary>
        public bool Light { get; set; }

        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        public bool Select { get; set; }

        /// <summary>
        /// 選択されているかどうか。ボタン表示中に画面遷移したとき、呼び出し元ボタンが選択済みになるのを防止するために使う。
        /// </summary>
        public bool SelectFirstTouch { get; set; }

        /// <summary>
        /// 文字大きさ
        /// </summary>
        public float FontSize { get; set; }

        /// <summary>
        /// ボタン
        /// </summary>
        public Button2()
        {
            this.Text = "ボタン";
            // Default geometry is top-left (12,42), 70 wide and 35 high; the two-coordinate
            // constructor keeps this size.
            this.Bounds = new Rectangle(12, 42, 70, 35);
            this.FontSize = 20.0F;
        }

        /// <summary>
        /// ボタン
        /// </summary>
        public Button2(string label,
            int x,
            int y
            ) : this()
        {
            this.Text = label;
            // Width and Height come from the defaults set by this(), so Button2("A", 100, 200)
            // gets Bounds (100,200,70,35).
            this.Bounds = new Rectangle(x, y, this.Bounds.Width, this.Bounds.Height);
        }

        /// <summary>
        /// ボタン
        /// </summary>
        public Button2(string label,
            int x,
            int y,
            int width,
            int height,
            float fontSize
            ) : this()
        {
            this.Text = label;
            this.Bounds = new Rectangle(x, y, width, height);
            this.FontSize = fontSize;
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Paint(Graphics g1)
        {
            if (this.Select)
            {
                // The green fill is drawn first so the border and text land on top of it.
                g1.FillRectangle(Brushes.Green, Bounds);
            }

            Pen pen;
            if (this.Light)
            {
                pen = Pens.Yellow;
            }
            else
            {
                pen = Pens.Black;
            }
            g1.DrawRectangle(pen, Bounds);
            // A new Font is built from FontSize on each paint and disposed at the end of the using
            // block; the text starts at the top-left corner of Bounds and is not centered.
            using (Font font = new Font(FontFamily.GenericSerif, FontSize))
            {
                g1.DrawString(this.Text, font, Brushes.Black, Bounds.Location);
            }
        }

        /// <summary>
        /// マウスが重なっているかどうか調べる
        /// </summary>
        public bool HitByMouse(int x, int y)
        {
            // Rectangle.Contains treats the right and bottom edges as outside: with Bounds
            // (12,42,70,35), x 12..81 and y 42..76 hit.
            return Bounds.Contains(x, y);
        }

        /// <summary>
        /// マウスでライトを点灯するかどうか調べる
        /// </summary>
        public void LightByMouse(int x, int y)
        {
            if (this.HitByMouse(x, y))
            {
                this.Light = true;
            }
            else
            {
                this.Light = false;
            }
        }

        /// <summary>
        /// マウスでボタン選択
        /// </summary>
        public void SelectByMouse(int x, int y)
        {
            // Once selected, a press changes nothing here, even outside Bounds; only
            // DeselectByMouse clears Select.
            if (this.Select)
            {
                //何もしない
            }
            else if (this.HitByMouse(x, y))
            {
                this.Select = true;
                this.SelectFirstTouch = true;//選択状態にした。
            }
            else
            {
                this.Select = false;
                this.SelectFirstTouch = false;
            }
        }

        /// <summary>
        /// マウスでボタン選択解除
        /// </summary>
        public bool DeselectByMouse(int x, int y)
        {
            var hit = false;
            if (this.HitByMouse(x, y))
            {
                // The release that follows the selecting press only clears SelectFirstTouch, so
                // the button stays selected; a later hit reaches the else branch and returns true
                // whether or not Select was set.
                if (this.SelectFirstTouch)
                {
                    this.SelectFirstTouch = false;
                }
                else
                {
                    this.Select = false;
                    hit = true;//選択状態を解除した
                }
            }
            return hit;
        }
    }
}
