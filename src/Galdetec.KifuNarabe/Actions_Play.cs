/*
 * Plays one step on the Taikyoku's current Kyokumen. It finds the piece to move, either on the
 * board or on a stand, and sends any opposing piece on the target square, unpromoted, to the
 * mover's stand. It then moves the piece, leaves it as the only piece marked Moved, and appends
 * the step to the Kifu's ProcessList. The turn is not changed here: callers check process1 for
 * null before calling ChangeTurn.
 */
using System.Collections.Generic;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 指し手関連のアクションです。
    /// </summary>
    public abstract class Actions_Play
    {
        /// <summary>
        /// 一手指して、棋譜に追加します。手番は変えません。
        /// </summary>
        /// <param name="process">指し手（盤上の移動元のマス、または打つ駒の駒台と種類）</param>
        /// <param name="taikyoku">対局</param>
        /// <param name="fugo">指した手の符号</param>
        /// <param name="process1">指した手。動かせる駒が無ければ null</param>
        static public void AppendKifu_ByStep(Process process, Taikyoku taikyoku, out View_Fugo fugo, out Process process1)
        {
            fugo = new View_Fugo();
            process1 = null;
            Kyokumen kyokumen = taikyoku.Kifu.Kyokumen;

            // 動かす駒
            Button_Koma koma = null;
            // A board move takes the piece on the source square. A drop takes the first matching
            // piece of that side and kind on the named stand.
            if (Okiba.SHOGIBAN == process.SrcOkiba)
            {
                koma = kyokumen.Btn_AtMasu(process.Sengo, process.Src());
            }
            else
            {
                List<Button_Koma> komas = kyokumen.Btns_ByOkibaSengoSyurui(process.SrcOkiba, process.Sengo, process.SrcSyurui);
                if (0 < komas.Count)
                {
                    koma = komas[0];
                }
            }
            // With no piece to move, it returns before touching anything, so the position and move
            // list stay as they were and process1 stays null.
            if (null == koma)
            {
                return;
            }

            // 取られる駒は、生駒にして指した側の駒台へ
            Button_Koma tottaKoma = kyokumen.Btn_AtMasu(Actions_GameState.AlternateSengo(process.Sengo), process);
            // A capture is an opposing piece on the target square of process.
            if (null != tottaKoma)
            {
                Okiba komadai = Converter.SengoToKomadaiOkiba(process.Sengo);
                Process space = Actions_Koma.GetKomadaiSpace(komadai, taikyoku);
                // The captured piece takes a free stand space and its unpromoted kind, keeping its
                // old square and kind as the source. For example, a dragon taken on 2,2 goes to
                // the stand as a rook.
                tottaKoma.Masu = new Process(process.Sengo, komadai, Okiba.SHOGIBAN, space.Suji, space.Dan, tottaKoma.Masu.Suji, tottaKoma.Masu.Dan, tottaKoma.Masu.ToFunariCase(), tottaKoma.Masu.Syurui);
                Actions_Koma.RefreshKomaLocation(tottaKoma, taikyoku);
            }

            // A piece coming from a stand gets the DA_ values in place of a source square; only a
            // board piece keeps its real square.
            int srcSuji = Process.DA_SUJI;
            int srcDan = Process.DA_DAN;
            if (koma.Masu.MatchOkiba(Okiba.SHOGIBAN))
            {
                srcSuji = koma.Masu.Suji;
                srcDan = koma.Masu.Dan;
            }
            // The new kind comes from process and the old kind is kept as the source kind, so a
            // promoting move such as 8h2b+ stores UMA over KAKU.
            process1 = new Process(process.Sengo, Okiba.SHOGIBAN, koma.Masu.Okiba, process.Suji, process.Dan, srcSuji, srcDan, process.Syurui, koma.Masu.Syurui);

            koma.Masu.Sasu(process1);
            // Moved flags are cleared first so that only the piece just played stays marked.
            kyokumen.ClearAllMovedFlag();
            koma.Moved = true;
            Actions_Koma.RefreshKomaLocation(koma, taikyoku);

            taikyoku.Kifu.ProcessList.Add(process1);
        }
    }
}
