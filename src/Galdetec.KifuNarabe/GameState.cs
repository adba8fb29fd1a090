/*
 * Holds whose turn it is and the square of the previous move. The constructor and Init reset the
 * square to MasuBango's initial values and give the turn to SENTE. ChangeTurn records the new last
 * square, writes it to the console, flips the side and rewrites the turn label on the given
 * Uc_Main.
 */
using System;

namespace Galdetec.KifuNarabe
{
    public class GameState
    {
        private Sengo sengo;

        public Sengo Sengo
        {
            get { return sengo; }
        }

        private int ittemaeSuji;
        
        public int IttemaeSuji
        {
            get { return ittemaeSuji; }
        }

        private int ittemaeDan;

        public int IttemaeDan
        {
            get { return ittemaeDan; }
        }

        /// <summary>
        /// 新規ゲームを作成します。
        /// </summary>
        public GameState()
        {
            this.Init();
        }

        /// <summary>
        /// 初期状態にします。
        /// </summary>
        public void Init()
        {
            this.ittemaeSuji = MasuBango.INITIALIZED_SUJI;
            this.ittemaeDan = MasuBango.INITIALIZED_DAN;
            this.sengo = Sengo.SENTE;
        }
        /// <summary>
        /// 手番を入れ替えます。
        /// uc_Main の先後表示を書き換えます。
        /// </summary>
        /// <param name="lastSuji"></param>
        /// <param name="lastDan"></param>
        /// <param name="uc_Main"></param>
        public void ChangeTurn(int lastSuji, int lastDan, Uc_Main uc_Main)
        {
            this.ittemaeSuji = lastSuji;
            this.ittemaeDan = lastDan;

            System.Console.WriteLine("一手前筋：" + this.ittemaeSuji + "　一手前段：" + this.ittemaeDan);
            this.sengo = Actions_GameState.AlternateSengo(this.sengo);

            //	先後（漢字表記）
            uc_Main.LblSengo.Text = Converter.SengoToKanji(uc_Main.GameState.Sengo);
        }
    }
}
