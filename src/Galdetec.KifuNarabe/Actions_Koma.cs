/*
 * Places a piece button on screen by matching its Process location against the board or a stand,
 * and finds the first free stand square by testing probe locations against the current position.
 * Both methods read the board, the stands and the position from the Taikyoku passed in.
 */
namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 駒関連のアクションです。
    /// </summary>
    public abstract class Actions_Koma
    {
        /// <summary>
        /// 駒の物理座標を、駒のマス（盤上、または駒台）に合わせます。
        /// </summary>
        static public void RefreshKomaLocation(Button_Koma koma, Taikyoku taikyoku)
        {
            if (koma.Masu.MatchOkiba(Okiba.SHOGIBAN))
            {
                koma.Bounds = taikyoku.Shogiban.MasuBounds(koma.Masu.Suji, koma.Masu.Dan);
            }

            // A matching stand sets Bounds after the board check. If nothing matches, Bounds keeps
            // its old value.
            foreach (Komadai komadai in taikyoku.KomadaiArr)
            {
                if (koma.Masu.MatchOkiba(komadai.Okiba))
                {
                    koma.Bounds = komadai.MasuBounds(koma.Masu.Suji, koma.Masu.Dan);
                }
            }
        }

        /// <summary>
        /// 駒台の空いている最初のマスを返します。4筋×5段が埋まっていれば、6段目から先を使います。
        /// </summary>
        static public Process GetKomadaiSpace(Okiba okiba, Taikyoku taikyoku)
        {
            Process space = null;
            // The outer loop has no upper bound, so once dan 1 to 5 are full it keeps adding rows
            // below them.
            for (int dan = 1; null == space; dan++)
            {
                for (int suji = 1; suji <= 4 && null == space; suji++)
                {
                    space = new Process(Sengo.NO_USE_ARG, okiba, okiba, suji, dan, Process.TUKAWANAI_SRCSRC_SUJI, Process.TUKAWANAI_SRCSRC_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN);
                    // A button at the probe square means the square is taken, and clearing space
                    // keeps both loops going. The scan order is suji 1 to 4 in dan 1, then dan 2,
                    // and so on.
                    if (null != taikyoku.Kifu.Kyokumen.Btn_AtMasuDokodemo(okiba, space))
                    {
                        space = null;
                    }
                }
            }
            return space;
        }
    }
}
