/*
 * The main screen paints the board, stands, pieces and six drawn buttons from its Taikyoku and
 * turns mouse presses into actions. A press on a button runs that button's command. Any other
 * press goes to MouseSasi, which either selects a piece of the side to move or plays the selected
 * piece onto the pressed square. Both MouseSasi and Yomikomi play through Sasu, which calls
 * Actions_Play.AppendKifu_ByStep and changes the turn only when a step was made. Each mouse event
 * ends with Invalidate, so the whole control repaints.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 将棋盤、駒台、駒、ボタンを描くメイン画面です。
    /// </summary>
    public class Uc_Main : UserControl
    {
        /// <summary>
        /// Multiline box used both for output (kifu, SFEN) and as the input that Yomikomi reads.
        /// </summary>
        private TextBox txtOutput;

        /// <summary>
        /// 対局
        /// </summary>
        public Taikyoku Taikyoku { get; private set; }

        /// <summary>
        /// 手番の先後（漢字表記）
        /// </summary>
        public Label LblSengo { get; private set; }

        /// <summary>
        /// 初期配置ボタン
        /// </summary>
        public Button2 Btn_Syokihaichi { get; private set; }

        /// <summary>
        /// クリアーボタン
        /// </summary>
        public Button2 Btn_Clear { get; private set; }

        /// <summary>
        /// HTML出力ボタン
        /// </summary>
        public Button2 Btn_Html { get; private set; }

        /// <summary>
        /// 読込ボタン
        /// </summary>
        public Button2 Btn_Yomikomi { get; private set; }

        /// <summary>
        /// 棋譜（日本語の符号）ボタン
        /// </summary>
        public Button2 Btn_Kifu { get; private set; }

        /// <summary>
        /// 棋譜（SFEN）ボタン
        /// </summary>
        public Button2 Btn_Sfen { get; private set; }

        /// <summary>
        /// メイン画面
        /// </summary>
        public Uc_Main()
        {
            this.Size = new Size(1000, 700);
            // Double buffering keeps the full repaint that follows every mouse event from
            // flickering.
            this.DoubleBuffered = true;

            // The buttons are drawn objects, not child controls: Paint draws them and MouseDown
            // hit-tests them by position.
            this.Btn_Syokihaichi = new Button2("初期配置", 10, 10, 100, 35, 16.0F);
            this.Btn_Clear = new Button2("クリアー", 120, 10, 100, 35, 16.0F);
            this.Btn_Html = new Button2("HTML", 230, 10, 100, 35, 16.0F);
            this.Btn_Yomikomi = new Button2("読込", 340, 10, 100, 35, 16.0F);
            this.Btn_Kifu = new Button2("棋譜", 450, 10, 100, 35, 16.0F);
            this.Btn_Sfen = new Button2("SFEN", 560, 10, 100, 35, 16.0F);

            this.LblSengo = new Label();
            this.LblSengo.Location = new Point(680, 15);
            this.LblSengo.AutoSize = true;
            this.LblSengo.Font = new Font(FontFamily.GenericSerif, 16.0F);
            this.Controls.Add(this.LblSengo);

            this.txtOutput = new TextBox();
            this.txtOutput.Multiline = true;
            this.txtOutput.ScrollBars = ScrollBars.Vertical;
            this.txtOutput.Location = new Point(10, 55);
            this.txtOutput.Size = new Size(960, 100);
            this.Controls.Add(this.txtOutput);

            // A fresh Taikyoku is set to the starting layout before the label is filled, so the
            // first paint already shows a full game.
            this.Taikyoku = new Taikyoku();
            Actions_Kifu.Syokihaichi(this.Taikyoku);
            this.LblSengo.Text = Converter.SengoToKanji(this.Taikyoku.Sengo);

            this.Paint += this.Uc_Main_Paint;
            this.MouseMove += this.Uc_Main_MouseMove;
            this.MouseDown += this.Uc_Main_MouseDown;
            this.MouseUp += this.Uc_Main_MouseUp;
        }

        /// <summary>
        /// 出力欄に書きます。
        /// </summary>
        public void SetTxtOutput(string text)
        {
            this.txtOutput.Select(0, 0);
            this.txtOutput.Text = text;
        }

        /// <summary>
        /// 出力欄を空にします。
        /// </summary>
        public void ClearTxtOutput()
        {
            this.txtOutput.Select(0, 0);
            this.txtOutput.Text = "";
        }

        /// <summary>
        /// A new array is built on each read. Its order matters only for drawing, because the click
        /// handler tests each button by name.
        /// </summary>
        private Button2[] Buttons
        {
            get { return new Button2[] { this.Btn_Syokihaichi, this.Btn_Clear, this.Btn_Html, this.Btn_Yomikomi, this.Btn_Kifu, this.Btn_Sfen }; }
        }

        private void Uc_Main_Paint(object sender, PaintEventArgs e)
        {
            // Drawn back to front (board, stands, pieces, then buttons), so pieces appear over the
            // board and stands.
            this.Taikyoku.Shogiban.Paint(e.Graphics);
            foreach (Komadai komadai in this.Taikyoku.KomadaiArr)
            {
                komadai.Paint(e.Graphics);
            }
            foreach (Button_Koma koma in this.Taikyoku.Kifu.Kyokumen.Items)
            {
                koma.Paint(e.Graphics);
            }
            foreach (Button2 btn in this.Buttons)
            {
                btn.Paint(e.Graphics);
            }
        }

        private void Uc_Main_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (Button2 btn in this.Buttons)
            {
                btn.LightByMouse(e.X, e.Y);
            }
            // Repaints on every move of the mouse so the button highlighting follows the pointer.
            this.Invalidate();
        }

        private void Uc_Main_MouseDown(object sender, MouseEventArgs e)
        {
            // Buttons are checked first; only a press that hits none of them reaches MouseSasi.
            if (this.Btn_Syokihaichi.HitByMouse(e.X, e.Y))
            {
                Actions_Kifu.Syokihaichi(this.Taikyoku);
            }
            else if (this.Btn_Clear.HitByMouse(e.X, e.Y))
            {
                Actions_Kifu.Clear(this);
            }
            else if (this.Btn_Html.HitByMouse(e.X, e.Y))
            {
                Actions_Kifu.OutputHtml(this);
            }
            else if (this.Btn_Yomikomi.HitByMouse(e.X, e.Y))
            {
                this.Yomikomi();
            }
            else if (this.Btn_Kifu.HitByMouse(e.X, e.Y))
            {
                this.SetTxtOutput(new KifuFugoView(this.Taikyoku.Kifu).ToText());
            }
            else if (this.Btn_Sfen.HitByMouse(e.X, e.Y))
            {
                this.SetTxtOutput(new KifuSfenView(this.Taikyoku.Kifu).ToText());
            }
            else
            {
                this.MouseSasi(e.X, e.Y);
            }
            // The label is refreshed after every press, since any branch may have changed the
            // turn.
            this.LblSengo.Text = Converter.SengoToKanji(this.Taikyoku.Sengo);
            this.Invalidate();
        }

        private void Uc_Main_MouseUp(object sender, MouseEventArgs e)
        {
            // 選択したときのクリックでは解除せず、2回目のクリックで選択を解除します。
            Button_Koma selected = this.Taikyoku.Kifu.Kyokumen.Btn_Selected();
            // Only the currently selected piece is asked to deselect; with none selected, the
            // release just repaints.
            if (null != selected)
            {
                selected.DeselectByMouse(e.X, e.Y);
            }
            this.Invalidate();
        }

        /// <summary>
        /// マウスによる指定。手番の駒をクリックすると選択し、次に盤上のマスをクリックするとそこへ指します。
        /// </summary>
        private void MouseSasi(int x, int y)
        {
            Kyokumen kyokumen = this.Taikyoku.Kifu.Kyokumen;
            foreach (Button_Koma koma in kyokumen.Items)
            {
                // Only pieces of the side to move that are outside KOMABUKURO can be picked. The
                // first piece hit wins and the method returns, so pressing one of your own pieces
                // never counts as a target square.
                if (this.Taikyoku.Sengo == koma.Masu.Sengo && !koma.Masu.MatchOkiba(Okiba.KOMABUKURO) && koma.HitByMouse(x, y))
                {
                    if (!koma.Selected)
                    {
                        // Other selections are cleared only when a piece that is not yet selected
                        // is pressed.
                        kyokumen.ClearAllSelectedFlag();
                    }
                    koma.SelectByMouse(x, y);
                    return;
                }
            }

            Button_Koma selected = kyokumen.Btn_Selected();
            int suji;
            int dan;
            // A move needs both a selected piece and a press inside a board square; a press
            // anywhere else leaves the selection as it is.
            if (null != selected && this.Taikyoku.Shogiban.HitMasu(x, y, out suji, out dan))
            {
                // The selection is dropped before playing, so it is gone even if the step cannot
                // be made.
                kyokumen.ClearAllSelectedFlag();
                // Source square and place come from the selected piece; for a stand piece that
                // place is its stand. The same kind is passed as target and source kind, so the
                // step keeps the piece's current kind.
                this.Sasu(new Process(selected.Masu.Sengo, Okiba.SHOGIBAN, selected.Masu.Okiba, suji, dan, selected.Masu.Suji, selected.Masu.Dan, selected.Masu.Syurui, selected.Masu.Syurui));
            }
        }

        /// <summary>
        /// 一手指して、手番を次へ送ります。
        /// </summary>
        /// <returns>指せたか</returns>
        private bool Sasu(Process process)
        {
            View_Fugo fugo;
            Process process1;
            // The notation output is not used here; only process1 shows whether a step was made.
            Actions_Play.AppendKifu_ByStep(process, this.Taikyoku, out fugo, out process1);
            if (null != process1)
            {
                // The turn moves on only after a real step, and ChangeTurn receives that step's
                // target square.
                this.Taikyoku.ChangeTurn(process1.Suji, process1.Dan, this);
            }
            return null != process1;
        }

        /// <summary>
        /// 出力欄の棋譜（SFENの局面、SFENの指し手、日本語の符号）を読み込んで指します。
        /// 指し手でない文字列か、指せない手で止め、読まなかった残りを出力欄に残します。
        /// </summary>
        private void Yomikomi()
        {
            string text = this.txtOutput.Text.Trim();
            string restText;
            // Selection flags are cleared first so that a half-made mouse selection does not carry
            // into the loaded moves.
            this.Taikyoku.Kifu.Kyokumen.ClearAllSelectedFlag();
            // When the text starts with an SFEN position, the game restarts from it. Moved flags
            // and the kifu are cleared, and the consumed prefix (the whole text minus restText) is
            // stored, trimmed, as the start position.
            if (Translator_SfenStartpos.TranslateSfenStartpos(text, out restText, this.Taikyoku))
            {
                this.Taikyoku.Kifu.Kyokumen.ClearAllMovedFlag();
                this.Taikyoku.Kifu.Clear();
                this.Taikyoku.Kifu.SetStartpos(text.Substring(0, text.Length - restText.Length).Trim());
            }

            Process process;
            // Each round reads one move, trying SFEN before Japanese notation. The loop stops when
            // neither reads the text or when Sasu cannot play the move.
            while (
                (Translator_SfenToProcess.TranslateSfenToProcess(restText, out text, out process, this.Taikyoku.Kifu, this.Taikyoku.Kifu.Kyokumen, this.Taikyoku)
                || Translator_FugotextToProcess.TranslateFugotextToProcess(restText, out text, out process, this.Taikyoku.Kifu, this.Taikyoku))
                && this.Sasu(process))
            {
                // restText advances only after a move is played, so an unread or unplayable move
                // stays at the front of the remaining text.
                restText = text;
            }
            // Whatever could not be read stays in the box, so an empty box means every move was
            // played.
            this.SetTxtOutput(restText);
        }
    }
}
