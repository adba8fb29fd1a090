/*
 * Holds one game's shared state: the Kifu with its piece list, the board and the two piece stands,
 * whose turn it is, and the square of the last move. The constructor builds these parts and ends
 * with Init, which Actions_Kifu also calls to reset a game. ChangeTurn records the last square,
 * flips the side and updates the turn label. ClearToKomabukuro sends every piece to the bag while
 * keeping its old place in the source fields.
 */
using System.Windows.Forms;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 対局
    /// </summary>
    public class Taikyoku
    {
        private Kifu kifu;
        private Sengo sengo;
        private int ittemaeSuji;
        private int ittemaeDan;

        #region プロパティ

        /// <summary>
        /// 将棋盤
        /// </summary>
        public Shogiban Shogiban { get; set; }

        /// <summary>
        /// 駒台
        /// </summary>
        public Komadai[] KomadaiArr { get; set; }

        /// <summary>
        /// 棋譜
        /// </summary>
        public Kifu Kifu
        {
            get { return this.kifu; }
        }

        /// <summary>
        /// 現局面の先手後手
        /// </summary>
        public Sengo Sengo
        {
            get { return this.sengo; }
        }

        /// <summary>
        /// 現局面の先手後手を設定します。
        /// </summary>
        public void SetSengo(Sengo sengo)
        {
            this.sengo = sengo;
        }

        /// <summary>
        /// 駒が移動した場所の筋
        /// </summary>
        public int IttemaeSuji
        {
            get { return this.ittemaeSuji; }
        }

        /// <summary>
        /// 駒が移動した場所の段
        /// </summary>
        public int IttemaeDan
        {
            get { return this.ittemaeDan; }
        }
        #endregion

        /// <summary>
        /// 引数なしコンストラクタ
        /// </summary>
        public Taikyoku()
        {
            this.kifu = new Kifu();

            this.Shogiban = new Shogiban(200,220);

            // Index 0 is the SENTE stand at (610, 220) and index 1 is the GOTE stand at (10, 170).
            this.KomadaiArr = new Komadai[2];
            this.KomadaiArr[0] = new Komadai(Okiba.SENTE_KOMADAI, 610, 220, Sengo.SENTE);
            this.KomadaiArr[1] = new Komadai(Okiba.GOTE_KOMADAI, 10, 170, Sengo.GOTE);

            // Init must run after kifu is created, because it clears flags through kifu.Kyokumen.
            Init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            this.ittemaeSuji = Process.INITIALIZED_SUJI;
            this.ittemaeDan = Process.INITIALIZED_DAN;
            this.sengo = Galdetec.KifuNarabe.Sengo.SENTE;
            this.kifu.Kyokumen.ClearAllSelectedFlag();
            this.kifu.Kyokumen.ClearAllMovedFlag();
        }

        /// <summary>
        /// 手番を次へ送ります。
        /// </summary>
        /// <param name="lastSuji">最後に指された筋番号</param>
        /// <param name="lastDan">最後に指された段番号</param>
        public void ChangeTurn(int lastSuji, int lastDan, Uc_Main uc_Main)
        {
            this.ittemaeSuji = lastSuji;
            this.ittemaeDan = lastDan;

            this.sengo = Actions_GameState.AlternateSengo(this.sengo);

            // The label reads uc_Main.Taikyoku.Sengo, so it shows the new side only when
            // uc_Main.Taikyoku is this instance.
            uc_Main.LblSengo.Text = Converter.SengoToKanji(uc_Main.Taikyoku.Sengo);
        }

        /// <summary>
        /// 盤上の駒を、全て駒袋に入れます。
        /// </summary>
        public void ClearToKomabukuro()
        {
            System.Console.WriteLine( "全駒 this.Kifu.Kyokumen.Items.Count=" + this.Kifu.Kyokumen.Items.Count );
            foreach( Button_Koma koma in this.Kifu.Kyokumen.Items )
            {
                // Each piece gets a new Process with the bag as Okiba and TUKAWANAI_SRCSRC values
                // as its suji and dan. Its old okiba, suji and dan go into the source slots, and
                // the unpromoted type is placed beside the old type. Display positions are not
                // refreshed here.
                koma.Masu = new Process
                (
                    koma.Masu.Sengo,
                    Okiba.KOMABUKURO,
                    koma.Masu.Okiba,
                    Process.TUKAWANAI_SRCSRC_SUJI,
                    Process.TUKAWANAI_SRCSRC_DAN,
                    koma.Masu.Suji,
                    koma.Masu.Dan,
                    Converter.SyuruiToFunariCase(koma.Masu.Syurui),
                    koma.Masu.Syurui
                );
                    System.Console.WriteLine( "　　koma.Masu.ToText()=" + koma.Masu.ToText() );
            }
        }

    }
}
