/*
 * Resets the shared piece list of a Taikyoku to one of two set-ups and renders the current
 * position as HTML. Syokihaichi and Clear both call Taikyoku.Init first, then walk
 * Kifu.Kyokumen.Items with a running index, moving each entry with Masu.Sasu to a fixed board
 * square or stand slot. They then refresh every piece's display location, clear the Kifu record
 * and set its start position. Entries are taken strictly by index, so both set-ups assume Items
 * holds at least 40 pieces in a fixed order. OutputHtml only reads the pieces' Process values and
 * hands the finished markup to Uc_Main.SetTxtOutput.
 */
namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 棋譜関連のアクションです。
    /// </summary>
    public abstract class Actions_Kifu
    {

        /// <summary>
        /// 初期配置
        /// </summary>
        /// <param name="taikyoku"></param>
        static public void Syokihaichi(Taikyoku taikyoku)
        {
            // Running cursor into Kyokumen.Items; each placement below takes the next entry, so
            // after the last call it has reached 40, 20 entries for each side.
            int kyokumenItemsIndex = 0;

            // Init resets the turn to SENTE, clears the last-move square and clears the selected
            // and moved flags before any piece moves, so no highlight from an earlier game
            // remains.
            taikyoku.Init();// 初期化

            // Every placement in this method targets the board, and the source is the bag slot
            // given by Process.KOMABUKURO_SUJI and KOMABUKURO_DAN. The type is passed as UNKNOWN
            // and is only rewritten in the pass after all placements.
            Okiba shogiban = Okiba.SHOGIBAN;


            // 一段目
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 1, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 2, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 3, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 4, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 5, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 6, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 7, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 8, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            // Entries 0 to 8 fill dan 7 from suji 1 to 9; the position of each call decides which
            // entry of Items lands on which square, so reordering these lines moves pieces between
            // squares.
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 9, 7, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));

            // 二段目
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 2, 8, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            // Entries 9 and 10 take only suji 2 and suji 8 of dan 8; no other square in that row
            // is filled.
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 8, 8, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));

            // 三段目
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 1, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 2, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 3, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 4, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 5, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 6, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 7, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 8, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            // Entry 19 ends dan 9, and with the 9 + 2 entries before this row the first side gets
            // exactly 20 entries.
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, shogiban, Okiba.KOMABUKURO, 9, 9, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));


            // 一段目
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 1, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            // Second-side placements start at entry 20 and mirror the first side's rows: dan 3
            // here, then dan 2, then dan 1, again 20 entries, ending at index 39.
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 2, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 3, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 4, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 5, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 6, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 7, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 8, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 9, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));

            // 二段目
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 8, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            // Suji 8 comes before suji 2 here, the reverse of the first side's dan 8 order, so
            // swapping these two lines swaps which entry stands on each square.
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 2, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));

            // 三段目
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 1, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 2, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 3, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 4, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 5, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 6, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 7, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 8, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            // This placement uses index 39, so Items must hold at least 40 entries for this method
            // to complete.
            taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, shogiban, Okiba.KOMABUKURO, 9, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));

            // Holds the type that ToFunariCase returns for the piece currently handled in the
            // loop.
            KomaSyurui funariSyurui;
            foreach (Button_Koma koma in taikyoku.Kifu.Kyokumen.Items)
            {
                // Read only after every placement above is done; the value comes from the Process
                // that Sasu just gave this piece.
                funariSyurui = koma.Masu.ToFunariCase();
                // Rebuilds the Process with every location field copied and the same type value in
                // both type slots, replacing the UNKNOWN used during placement. Masu is reassigned
                // to a new object rather than changed in place.
                koma.Masu = new Process(koma.Masu.Sengo, koma.Masu.Okiba, koma.Masu.SrcOkiba, koma.Masu.Suji, koma.Masu.Dan, koma.Masu.SrcSuji, koma.Masu.SrcDan, funariSyurui, funariSyurui);
                // The display position is refreshed only after Masu holds its final value, so the
                // button is drawn where the rebuilt Process says.
                Actions_Koma.RefreshKomaLocation(koma, taikyoku);
            }
            // Runs after all placements and refreshes, so the game record starts empty from the
            // finished position; SetStartpos is then called here with no position string.
            taikyoku.Kifu.Clear();
            taikyoku.Kifu.SetStartpos();

        }

        /// <summary>
        /// 局面を空にします。
        /// </summary>
        /// <param name="uc_Main"></param>
        static public void Clear(Uc_Main uc_Main)
        {
            // Same running cursor as in Syokihaichi; it also reaches 40.
            int kyokumenItemsIndex = 0;

            // Same reset as in Syokihaichi, done before any piece moves, so the turn starts with
            // SENTE.
            uc_Main.Taikyoku.Init();// 初期化


            // Every piece goes to a piece stand instead of the board. Suji 1 to 4 by dan 1 to 5
            // gives 20 slots per stand, filled row by row, and entries 0 to 19 go on the SENTE
            // stand.
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 1, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 2, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 3, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 4, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 1, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 2, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 3, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 4, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 1, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 2, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 3, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 4, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 1, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 2, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 3, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 4, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 1, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 2, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 3, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            // Entry 19 fills the last SENTE slot, suji 4 of dan 5.
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.SENTE, Okiba.SENTE_KOMADAI, Okiba.KOMABUKURO, 4, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));

            // Entries 20 to 39 fill the GOTE stand in the same 4 by 5 order, so both stands use
            // the same slot numbering.
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 1, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 2, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 3, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 4, 1, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 1, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 2, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 3, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 4, 2, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 1, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 2, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 3, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 4, 3, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 1, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 2, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 3, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 4, 4, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 1, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 2, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 3, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));
            uc_Main.Taikyoku.Kifu.Kyokumen.Items[kyokumenItemsIndex++].Masu.Sasu(new Process(Sengo.GOTE, Okiba.GOTE_KOMADAI, Okiba.KOMABUKURO, 4, 5, Process.KOMABUKURO_SUJI, Process.KOMABUKURO_DAN, KomaSyurui.UNKNOWN, KomaSyurui.UNKNOWN));



            // Unlike Syokihaichi, no type-rewrite pass runs here; each piece only has its display
            // position refreshed from the Process that Sasu set.
            foreach (Button_Koma koma in uc_Main.Taikyoku.Kifu.Kyokumen.Items)
            {
                Actions_Koma.RefreshKomaLocation(koma, uc_Main.Taikyoku);
            }
            // The record and the output box are both emptied before the start position is set, so
            // neither keeps anything from the previous position.
            uc_Main.Taikyoku.Kifu.Clear();

            uc_Main.ClearTxtOutput();

            // In this position string the nine '9' ranks leave every board square empty and 'b'
            // gives the move to the first player. The letter-count pairs in each case add up to 20
            // (1+1+1+2+2+2+2+9), matching the 20 entries just put on each stand, and the trailing
            // 1 is the move number.
            uc_Main.Taikyoku.Kifu.SetStartpos("9/9/9/9/9/9/9/9/9 b K1R1B1G2S2N2L2P9k1r1b1g2s2n2l2p9 1");

        }

        /// <summary>
        /// 現在の指し手をHTMLに出力します。
        /// </summary>
        /// <param name="uc_Main"></param>
        static public void OutputHtml(Uc_Main uc_Main)
        {
            // Builds the whole fragment: an outer 250 by 180 pixel box that holds the GOTE stand
            // on the left, the board table in the middle and the SENTE stand on the right, each
            // positioned absolutely.
            System.Text.StringBuilder kyokumenHtml = new System.Text.StringBuilder();

            // 後手の駒台の駒の列を算出
            kyokumenHtml.AppendLine("<div style=\"position:relative; left:0px; top:0px; border:solid 1px black; width:250px; height:180px;\">");

            kyokumenHtml.AppendLine("    <div style=\"position:absolute; left:0px; top:2px; width:30px;\">");


            kyokumenHtml.AppendLine("        △後手");
            kyokumenHtml.AppendLine("        <div style=\"margin-top:10px; width:30px;\">");
            kyokumenHtml.Append("            ");
            // Writes one symbol per piece on the GOTE stand, with no separator and in Items order,
            // so two pawns show as two symbols in a row; an empty stand leaves only the indent.
            foreach (Button_Koma koma in uc_Main.Taikyoku.Kifu.Kyokumen.Items)
            {
                if (koma.Masu.MatchOkiba(Okiba.GOTE_KOMADAI))
                {
                    kyokumenHtml.Append(Converter.SyuruiToFugo(koma.Masu.Syurui));
                }
            }
            kyokumenHtml.AppendLine("        </div>");
            kyokumenHtml.AppendLine("    </div>");

            kyokumenHtml.AppendLine("    <div style=\"position:absolute; left:30px; top:2px; width:182px;\">");
            kyokumenHtml.AppendLine("        <table>");


            bool isKomaFound;
            // Rows run from dan 1 to 9, top to bottom, and columns from suji 9 down to 1, left to
            // right, so the top-left cell is suji 9, dan 1.
            for (int dan = 1; dan <= 9; dan++)
            {
                kyokumenHtml.Append("        <tr>");
                for (int suji = 9; suji >= 1; suji--)
                {
                    // Starts true and is set false once a piece is written, so a true value after
                    // the scan means the square is empty.
                    isKomaFound = true;
                    // Every square scans all of Items, so 81 squares times 40 pieces gives 3240
                    // checks per call. If more than one piece matched the same square, each would
                    // write its own cell and widen that row.
                    foreach (Button_Koma koma in uc_Main.Taikyoku.Kifu.Kyokumen.Items)
                    {
                        if (koma.Masu.MatchOkiba(Okiba.SHOGIBAN))
                        {
                            if (koma.Masu.MatchSuji(suji) && koma.Masu.MatchDan(dan))
                            {
                                // GOTE pieces get the koma2x class and every other side gets
                                // koma1x; no style for either class is written into this fragment.
                                if (Sengo.GOTE == koma.Masu.Sengo)
                                {
                                    kyokumenHtml.Append("<td><span class=\"koma2x\">");
                                    kyokumenHtml.Append(Converter.SyuruiToFugo(koma.Masu.Syurui));
                                    kyokumenHtml.Append("</span></td>");
                                    isKomaFound = false;
                                }
                                else
                                {
                                    kyokumenHtml.Append("<td><span class=\"koma1x\">");
                                    kyokumenHtml.Append(Converter.SyuruiToFugo(koma.Masu.Syurui));
                                    kyokumenHtml.Append("</span></td>");
                                    isKomaFound = false;
                                }
                            }
                        }
                    }
                    // An empty square gets a cell holding a full-width space, so the row still has
                    // a cell for that suji.
                    if (isKomaFound)
                    {
                        kyokumenHtml.Append("<td>　</td>");
                    }
                }
                kyokumenHtml.AppendLine("</tr>");
            }

            kyokumenHtml.AppendLine("        </table>");
            kyokumenHtml.AppendLine("    </div>");

            // 先手の駒台の駒の列を算出

            kyokumenHtml.AppendLine("    <div style=\"position:absolute; left:215px; top:2px; width:30px;\">");
            kyokumenHtml.AppendLine("        ▲先手");
            kyokumenHtml.AppendLine("        <div style=\"margin-top:10px; width:30px;\">");
            kyokumenHtml.Append("            ");
            // Same scan as for the GOTE stand, here for pieces on the SENTE stand, shown in the
            // right-hand column at left 215px.
            foreach (Button_Koma koma in uc_Main.Taikyoku.Kifu.Kyokumen.Items)
            {
                if (koma.Masu.MatchOkiba(Okiba.SENTE_KOMADAI))
                {
                    kyokumenHtml.Append(Converter.SyuruiToFugo(koma.Masu.Syurui));
                }
            }
            kyokumenHtml.AppendLine("        </div>");
            kyokumenHtml.AppendLine("    </div>");

            kyokumenHtml.AppendLine("</div>");

            // Hands the finished markup to Uc_Main; this method only reads pieces and changes no
            // game state.
            uc_Main.SetTxtOutput(kyokumenHtml.ToString());
        }
    }
}
