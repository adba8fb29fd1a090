/*
 * Holds one board position as a flat list of piece buttons and answers queries over it: pieces by
 * okiba, sengo, kind and square, plus the last Moved and the last Selected piece. Its main entry,
 * Btn_ByDestination, takes the moving side, a destination square, a kind and the migiHidari and
 * agaruHiku hints, and passes them to a finder for that kind. If that finder returns null, it
 * searches a KOMADAI okiba instead. Each finder narrows Items to that side's SHOGIBAN pieces of
 * the kind through the chained filter methods, tests each candidate against fixed offsets from the
 * destination, and stops at the first match in list order. The hints switch single offsets on or
 * off, and for RYU and UMA the Btns_Ryu helper labels which of two pieces is migi, hidari, agaru
 * or hiku. The Moved, Selected and SelectFirstTouch flags on the buttons are shared state that the
 * two clear methods reset on every piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// Items is the only state. Every query walks it from the front, so when two pieces qualify,
    /// the first-match methods return the earlier entry, while Btn_MovedKoma and Btn_Selected,
    /// which do not break, return the later one.
    /// </summary>
    public class Kyokumen
    {
        /// <summary>
        /// 将棋盤の駒たち
        /// </summary>
        public List<Button_Koma> Items { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public Kyokumen()
        {
            // Each construction builds a new list. Clone relies on this, creates a fresh instance
            // and then empties that list before refilling it.
            this.Items = new List<Button_Koma>();

            #region いったん駒を詰める


            // No square is assigned per piece: all 40 entries share SHOGIBAN at
            // Process.INITIALIZED_SUJI and INITIALIZED_DAN, with source suji and dan 0. Until
            // pieces are moved, Btn_AtMasu(Sengo.SENTE, that square) returns the first SENTE FU,
            // because it is the first matching entry.
            Okiba okibaTmp = Okiba.SHOGIBAN;
            int suji = Process.INITIALIZED_SUJI;
            int dan = Process.INITIALIZED_DAN;

            // P1
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            // Insertion order is the search order. Every first-match lookup walks Items from index
            // 0, so SENTE's entries are tested before GOTE's, and within one kind the earlier
            // entry wins.
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.SENTE));

            // After the nine FU come HISYA and KAKU, then KYO, KEI, GIN, KIN, OH, KIN, GIN, KEI,
            // KYO. That gives 20 SENTE entries: 9 FU plus 11 others, with two each of KYO, KEI,
            // GIN and KIN.
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.HISYA, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KAKU, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KYO, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KEI, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.GIN, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KIN, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.OH, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KIN, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.GIN, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KEI, suji, dan, 0, 0, Sengo.SENTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KYO, suji, dan, 0, 0, Sengo.SENTE));


            // P2
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            // GOTE receives the same 20-entry sequence, so a new instance holds 40 entries:
            // indices 0 to 19 are SENTE and 20 to 39 are GOTE. Btns_Ryu and the two-piece hint
            // paths count on this pairing when two HISYA or KAKU become RYU or UMA.
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.FU, suji, dan, 0, 0, Sengo.GOTE));

            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.HISYA, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KAKU, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KYO, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KEI, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.GIN, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KIN, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.OH, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KIN, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.GIN, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KEI, suji, dan, 0, 0, Sengo.GOTE));
            this.Items.Add(new Button_Koma(okibaTmp, KomaSyurui.KYO, suji, dan, 0, 0, Sengo.GOTE));

            #endregion
        }

        /// <summary>
        /// クローン作成
        /// </summary>
        public Kyokumen Clone()
        {
            // new Kyokumen() builds the full 40-entry set, which Clear throws away at once. The
            // clone ends up with exactly as many entries as this instance, in the same order, even
            // if Items was reassigned or resized.
            Kyokumen result = new Kyokumen();
            result.Items.Clear();
            foreach (Button_Koma b in this.Items)
            {
                // The object initializer runs after the constructor, so Masu ends up as b.Masu
                // itself rather than what the constructor derived from the same seven values.
                // Moved is carried over, while Selected and SelectFirstTouch are not assigned
                // here. The clone's buttons are new objects, so flag changes on them do not reach
                // this instance's buttons.
                result.Items.Add(new Button_Koma(b.Masu.Okiba, b.Masu.Syurui, b.Masu.Suji, b.Masu.Dan, b.Masu.SrcSuji, b.Masu.SrcDan, b.Masu.Sengo) { Masu = b.Masu, Moved = b.Moved });
            }
            return result;
        }

        /// <summary>
        /// 指定の位置にあるボタンを返します。無ければ null。
        /// </summary>
        /// <param name="okiba"></param>
        /// <param name="masu"></param>
        /// <returns></returns>
        public Button_Koma Btn_AtMasuDokodemo(Okiba okiba, Process masu)
        {
            // Any-okiba lookup used when the side does not matter. The first button in Items whose
            // okiba, suji and dan match is returned, whichever side owns it.
            Button_Koma btnRslt = null;
            foreach (Button_Koma b in this.Items)
            {
                // Neither sengo nor kind takes part, so if two entries share an okiba and square,
                // the one nearer the front of Items is returned.
                if (b.Masu.Okiba == okiba
                    && b.Masu.Suji == masu.Suji
                    && b.Masu.Dan == masu.Dan)
                {
                    btnRslt = b;
                    break;
                }
            }

            // Null when the loop finds no match, including when Items is empty.
            return btnRslt;
        }

        /// <summary>
        /// 指定の位置にあるボタンを返します。無ければ null。
        /// ただし、将棋盤範囲のみ
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="masu"></param>
        /// <returns></returns>
        public Button_Koma Btn_AtMasu(Sengo sengo, Process masu)
        {
            // Own-side board lookup that every kind-specific finder uses to resolve offset squares
            // into buttons.
            Button_Koma btnRslt = null;
            foreach (Button_Koma b in this.Items)
            {
                // A piece counts only if it has the given sengo and is on SHOGIBAN, so a square
                // holding only an opposing piece, or a KOMADAI entry with the same suji and dan,
                // yields null. The piece returned may be of any kind.
                if (b.Masu.Sengo == sengo &&
                    b.Masu.Okiba == Okiba.SHOGIBAN
                    && b.Masu.Suji == masu.Suji
                    && b.Masu.Dan == masu.Dan)
                {
                    btnRslt = b;
                    break;
                }
            }

            return btnRslt;
        }

        /// <summary>
        /// 具体的な始點マス配列を渡し、
        /// 始點をひとつずつ探していった結果を戻します
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="itaru"></param>
        /// <param name="srcList"></param>
        /// <returns></returns>
        public List<Button_Koma> Btns_EachSrc(Sengo sengo, Process itaru, List<Process> srcList)
        {
            // One lookup per source square, in srcList order.
            List<Button_Koma> result = new List<Button_Koma>();

            foreach (Process ms in srcList)
            {
                // Nulls are added too, so result[i] always belongs to srcList[i] and the count
                // equals srcList.Count. An empty srcList gives an empty list.
                result.Add(this.Btn_AtMasu(sengo, ms));
            }

            return result;
        }



        /// <summary>
        /// 指定の置き場にある駒を返します
        /// </summary>
        /// <param name="okiba"></param>
        /// <returns></returns>
        public List<Button_Koma> Btns_ByOkiba(Okiba okiba)
        {
            // Returns a new list in Items order, so callers can narrow it further with
            // Btns_BySengo or Btns_BySyurui without changing Items. The buttons themselves are the
            // same objects.
            List<Button_Koma> rsltList = new List<Button_Koma>();
            foreach (Button_Koma b in this.Items)
            {
                if (okiba == b.Masu.Okiba)
                {
                    rsltList.Add(b);
                }
            }

            return rsltList;
        }
        public List<Button_Koma> Btns_ByOkibaSyurui(Okiba okiba, KomaSyurui syurui)
        {
            // Two passes that each allocate a list. The result equals Btns_BySyuruiAll with the
            // same arguments, which filters in one pass.
            List<Button_Koma> rsltList = this.Btns_ByOkiba(okiba);
            rsltList = this.Btns_BySyurui(syurui, rsltList);
            return rsltList;
        }
        public List<Button_Koma> Btns_ByOkibaSengoSyurui(Okiba okiba, Sengo sengo, KomaSyurui syurui)
        {
            // Each filter keeps order and tests one field, so their order does not change the
            // result. Every kind-specific finder starts from this call with Okiba.SHOGIBAN, which
            // is why KOMADAI pieces never become board candidates.
            List<Button_Koma> rsltList = this.Btns_ByOkiba(okiba);
            rsltList = this.Btns_BySengo(sengo, rsltList);
            rsltList = this.Btns_BySyurui(syurui, rsltList);
            return rsltList;
        }
        /// <summary>
        /// 渡されたリストの中から指定された先後のみを絞ってリストにして戻す
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="list1"></param>
        /// <returns></returns>
        public List<Button_Koma> Btns_BySengo(Sengo sengo, List<Button_Koma> list1)
        {
            // Filters whatever list is passed rather than Items, so it can refine an earlier
            // filter's output. An empty list1 returns an empty list.
            List<Button_Koma> result = new List<Button_Koma>();

        foreach (Button_Koma Btn in list1)
        {
            if (sengo == Btn.Masu.Sengo)
            {
                result.Add(Btn);
            }
        }
        return result;
        }
        /// <summary>
        /// 渡されたリストの中から指定された駒種類のみを絞ってリストにして戻す
        /// </summary>
        /// <param name="syurui"></param>
        /// <param name="list1"></param>
        /// <returns></returns>
        public List<Button_Koma> Btns_BySyurui(KomaSyurui syurui, List<Button_Koma> list1)
        {
            // Exact kind equality: unlike Btn_BySyuruiIgnoreCase, no conversion is applied, so
            // each promoted kind is kept apart from its base kind.
            List<Button_Koma> result = new List<Button_Koma>();

            foreach (Button_Koma Btn in list1)
            {
                if (syurui == Btn.Masu.Syurui)
                {
                    result.Add(Btn);
                }
            }
            return result;
        }

        public List<Button_Koma> Btns_BySyuruiAll(Okiba okiba, KomaSyurui syurui)
        {
            // Single-pass form of Btns_ByOkibaSyurui, with the same exact kind match and Items
            // order.
            List<Button_Koma> result = new List<Button_Koma>();

            foreach (Button_Koma Btn in this.Items)
            {
                if (Btn.Masu.Okiba == okiba && Btn.Masu.Syurui == syurui)
                {
                    result.Add(Btn);
                }
            }

            return result;
        }

        /// <summary>
        /// 駒種類をキーに、駒ボタンを求める
        /// </summary>
        /// <param name="okiba"></param>
        /// <param name="syurui"></param>
        /// <returns></returns>
        public Button_Koma Btn_BySyuruiIgnoreCase(Okiba okiba, KomaSyurui syurui)
        {
            Button_Koma btnRslt = null;
            // The requested kind and each candidate's kind go through the same conversion before
            // they are compared. Any two kinds that convert to one value therefore match, and the
            // first such piece in the okiba is returned, or null if none.
            KomaSyurui syuruiSrc = Converter.SyuruiToFunariCase(syurui);

            foreach (Button_Koma Btn in this.Items)
            {
                if (Btn.Masu.Okiba == okiba && Btn.Masu.ToFunariCase() == syuruiSrc)
                {
                    btnRslt = Btn;
                    break;
                }
            }

            return btnRslt;
        }

        /// <summary>
        /// 動いて最後の位置にいる駒を探して渡す
        /// </summary>
        /// <returns></returns>
        public Button_Koma Btn_MovedKoma()
        {
            // Last-wins scan: with no break, the result is the Moved piece nearest the end of
            // Items. If nothing has Moved set, the result is null.
            Button_Koma result = null;

            foreach (Button_Koma Btn in this.Items)
            {
                if (Btn.Moved)
                {
                    result = Btn;
                }
            }
            return result;
        }

        /// <summary>
        /// 右龍、左龍を同じにしてはならない。先後があるから
        /// </summary>
        /// <param name="sengo"></param>
        /// <returns></returns>
        public void Btns_Ryu(Sengo sengo, KomaSyurui syurui,
            out Button_Koma migiRyu,
            out Button_Koma hidariRyu,
            out Button_Koma agaruRyu,
            out Button_Koma hikuRyu
            )
        {
            // All four outputs start null, so the early return, or equal coordinates below, leave
            // the matching outputs null.
            migiRyu = null;
            hidariRyu = null;
            agaruRyu = null;
            hikuRyu = null;

            // The kind comes from syurui: Btn_Ryu passes RYU and Btn_Uma passes UMA, so one
            // labeling rule serves both. Positions are the pieces' current board squares, not the
            // destination.
            List<Button_Koma> rslt = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, syurui);

            // Labels are set only when exactly two pieces of that side and kind are on the board.
            // With zero, one, or three or more, every output stays null and every hint path that
            // relies on them fails to match.
            if (2 != rslt.Count)
            {
                return;
            }

            // Suji decides migi and hidari. For SENTE the lower suji becomes migiRyu, for GOTE the
            // higher one. Example: SENTE pieces at suji 2 and 8 give migiRyu at 2 and hidariRyu at
            // 8, while a GOTE pair at the same suji gives migiRyu at 8 and hidariRyu at 2.
            if (rslt[0].Masu.Suji < rslt[1].Masu.Suji)
            {
                if (sengo == Sengo.GOTE)
                {
                    migiRyu = rslt[1];
                    hidariRyu = rslt[0];
                }
                else
                {
                    migiRyu = rslt[0];
                    hidariRyu = rslt[1];
                }
            }
            else if (rslt[0].Masu.Suji > rslt[1].Masu.Suji)
            {
                // Mirror of the branch above with the list order swapped, so the rule is the same
                // whichever piece comes first in Items. When both share a suji neither branch
                // runs, and migiRyu and hidariRyu stay null.
                if (sengo == Sengo.GOTE)
                {
                    hidariRyu = rslt[1];
                    migiRyu = rslt[0];
                }
                else
                {
                    hidariRyu = rslt[0];
                    migiRyu = rslt[1];
                }
            }

            // Dan decides agaru and hiku, independently of the suji outcome. For SENTE the higher
            // dan becomes agaruRyu and the lower hikuRyu; for GOTE it is the reverse. Example:
            // SENTE pieces at dan 3 and 7 give agaruRyu at 7 and hikuRyu at 3. Equal dan leaves
            // both null, so two pieces on one rank get only migi and hidari labels.
            if (rslt[0].Masu.Dan < rslt[1].Masu.Dan)
            {
                if (sengo == Sengo.GOTE)
                {
                    hikuRyu = rslt[1];
                    agaruRyu = rslt[0];
                }
                else
                {
                    hikuRyu = rslt[0];
                    agaruRyu = rslt[1];
                }
            }
            else if (rslt[0].Masu.Dan > rslt[1].Masu.Dan)
            {
                // Mirrored case with rslt[0] at the larger dan, giving the same per-side rule as
                // the branch above.
                if (sengo == Sengo.GOTE)
                {
                    agaruRyu = rslt[1];
                    hikuRyu = rslt[0];
                }
                else
                {
                    agaruRyu = rslt[0];
                    hikuRyu = rslt[1];
                }
            }
        }
        /// <summary>
        /// 選択されている ボタン
        /// </summary>
        /// <returns></returns>
        public Button_Koma Btn_Selected()
        {
            // Same last-wins scan as Btn_MovedKoma, on Selected. Only Selected is read here;
            // SelectFirstTouch plays no part.
            Button_Koma result = null;

            foreach (Button_Koma Btn in this.Items)
            {
                if (Btn.Selected)
                {
                    result = Btn;
                }
            }
            return result;
        }

        public Button_Koma Btn_Fu(Sengo sengo, Process ms)
        {
            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Candidates are this side's FU on the board. The first one in Items at the source
            // square wins.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.FU);

            // The source square is one dan lower than ms for GOTE and one dan higher for SENTE, on
            // the same suji. Example: SENTE to suji 7, dan 6 looks for a FU at suji 7, dan 7.
            // SENTE pieces therefore advance toward smaller dan numbers and GOTE toward larger, a
            // convention Btn_Kyo and Btn_Kei follow as well. A sengo that is neither GOTE nor
            // SENTE matches no branch and returns null.
            if (sengo == Sengo.GOTE)
            {
                foreach (Button_Koma Btn in rsltList)
                {
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
            }
            else if (sengo == Sengo.SENTE)
            {
                foreach (Button_Koma Btn in rsltList)
                {
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
            }
            return result;
        }

        public Button_Koma Btn_Kyo(Sengo sengo, Process ms)
        {
            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Same candidate filter as Btn_Fu, applied to KYO.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.KYO);

            if (sengo == Sengo.GOTE)
            {
                foreach (Button_Koma Btn in rsltList)
                {
                    // GOTE accepts a KYO on the same suji at dan-1 through dan-8. Because && binds
                    // tighter than ||, each line is its own suji-and-dan pair. Only suji and
                    // distance are compared, and the squares in between are never looked up.
                    // Example: GOTE to suji 1, dan 7 accepts a KYO at suji 1, dan 3 (distance 4).
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan - 3 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan - 4 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan - 5 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan - 6 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan - 7 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan - 8 == Btn.Masu.Dan
                        )
                    {
                        result = Btn;
                        break;
                    }
                }
            }
            else if (sengo == Sengo.SENTE)
            {
                foreach (Button_Koma Btn in rsltList)
                {
                    // SENTE searches the other way, dan+1 through dan+8. Example: SENTE to suji 9,
                    // dan 2 accepts a KYO at suji 9, dan 9, distance 7. The first qualifying KYO
                    // in Items wins.
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan + 3 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan + 4 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan + 5 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan + 6 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan + 7 == Btn.Masu.Dan
                        || ms.Suji == Btn.Masu.Suji && ms.Dan + 8 == Btn.Masu.Dan
                        )
                    {
                        result = Btn;
                        break;
                    }
                }
            }
            return result;
        }

        public Button_Koma Btn_Kei(Sengo sengo, Process ms, MigiHidari migiHidari)
        {
            Button_Koma result = null;
            List<Button_Koma> rsltList;

            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.KEI);

            // Migi enables only the migi check and Hidari only the hidari check. Any other hint,
            // including one meant for other pieces, enables both.
            bool migi = false;
            bool hidari = false;

            // 右左
            switch (migiHidari)
            {
                case MigiHidari.Migi:
                    migi = true;
                    break;
                case MigiHidari.Hidari:
                    hidari = true;
                    break;
                default:
                    migi = true;
                    hidari = true;
                    break;
            }

            if (sengo == Sengo.GOTE)
            {
                foreach (Button_Koma Btn in rsltList)
                {
                    // For GOTE, migi means a KEI at suji+1 and hidari a KEI at suji-1, both two
                    // dan lower than ms. The migi test runs first within each candidate.
                    if (migi && ms.Suji + 1 == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }

                    if (hidari && ms.Suji - 1 == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
            }
            else if (sengo == Sengo.SENTE)
            {
                foreach (Button_Koma Btn in rsltList)
                {
                    // For SENTE the sides flip: hidari is suji+1 and migi is suji-1, both two dan
                    // higher than ms, so the lower suji is migi, as in Btns_Ryu. Example: SENTE to
                    // suji 3, dan 3 with Migi accepts only a KEI at suji 2, dan 5. Without a hint,
                    // the first KEI in Items at either square wins.
                    if (hidari && ms.Suji + 1 == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }

                    if (migi && ms.Suji - 1 == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 銀
        /// 先後
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="ms"></param>
        /// <param name="migiHidari"></param>
        /// <param name="agaruHiku"></param>
        /// <returns></returns>
        public Button_Koma Btn_Gin(Sengo sengo, Process ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Candidates are this side's board GIN, usually at most two, tested in Items order.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.GIN);

            bool migiAgari = false;
            bool hidariAgari = false;
            bool sugu = false;
            bool migiHiki = false;
            bool hidariHiki = false;

            foreach (Button_Koma Btn in rsltList)
            {
                // The flags depend only on the hints, so resetting and recomputing them for each
                // candidate gives the same values every pass.
                migiAgari = false;
                hidariAgari = false;
                sugu = false;
                migiHiki = false;
                hidariHiki = false;

                // Migi enables the two checks on the suji-1 side for SENTE (suji+1 for GOTE),
                // Hidari the two on the other side, and Sugu only the straight one-step check.
                // Anything else enables all five.
                switch (migiHidari)
                {
                    case MigiHidari.Migi:
                        migiAgari = true;
                        migiHiki = true;
                        break;
                    case MigiHidari.Hidari:
                        hidariAgari = true;
                        hidariHiki = true;
                        break;
                    case MigiHidari.Sugu:
                        sugu = true;
                        break;
                    default:
                        migiAgari = true;
                        migiHiki = true;
                        sugu = true;
                        hidariAgari = true;
                        hidariHiki = true;
                        break;
                }

                // This step only clears flags, intersecting with the migiHidari selection. Agaru
                // leaves only squares one dan behind ms from the mover's view: dan+1 for SENTE,
                // dan-1 for GOTE. Hiku leaves only the two diagonals one dan ahead and no straight
                // check. So Sugu with Hiku leaves nothing enabled and no board GIN is returned.
                // Example: SENTE to suji 5, dan 5 with Migi and Agaru leaves only migiHiki, which
                // tests suji 4, dan 6.
                switch (agaruHiku)
                {
                    case AgaruHiku.Agaru:
                        migiAgari = false;
                        hidariHiki = false;
                        break;
                    case AgaruHiku.Hiku:
                        migiHiki = false;
                        hidariAgari = false;
                        sugu = false;
                        break;
                    default:

                        break;
                }


                // Each flag stands for a different offset per side, as the paired conditions below
                // show. For one candidate, the tests run straight-behind for GOTE first, then the
                // diagonals, and the first enabled offset that matches ends the search.
                if ((sengo == Sengo.GOTE) && (sugu == true))
                {
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                // Square at suji-1, dan-1: a GIN there moves forward for GOTE and backward for
                // SENTE, so it is enabled by GOTE's hidariAgari or SENTE's migiAgari.
                if ((sengo == Sengo.GOTE && hidariAgari == true) || (sengo == Sengo.SENTE && migiAgari == true))
                {
                    if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }

                }
                // Square at suji-1, dan+1: backward for GOTE and forward for SENTE.
                if ((sengo == Sengo.GOTE && hidariHiki == true) || (sengo == Sengo.SENTE && migiHiki == true))
                {
                    if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                // SENTE's straight check, one dan higher than ms on the same suji, the same source
                // rule Btn_Fu uses.
                if ((sengo == Sengo.SENTE) && (sugu == true))
                {
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                // Square at suji+1, dan+1: GOTE backward, SENTE forward.
                if ((sengo == Sengo.GOTE && migiAgari == true) || (sengo == Sengo.SENTE && hidariAgari == true))
                {
                    if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                // Square at suji+1, dan-1: GOTE forward, SENTE backward. If no candidate passes
                // any enabled check, null is returned and Btn_ByDestination falls back to a
                // KOMADAI search.
                if ((sengo == Sengo.GOTE && migiHiki == true) || (sengo == Sengo.SENTE && hidariHiki == true))
                {
                    if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 金、と、成香、成桂、成銀
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="komaSyurui"></param>
        /// <param name="ms"></param>
        /// <param name="migiHidari"></param>
        /// <param name="agaruHiku"></param>
        /// <returns></returns>
        public Button_Koma Btn_Kin(Sengo sengo, KomaSyurui komaSyurui, Process ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {

            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // komaSyurui is passed through unchanged, so only pieces of exactly that kind are
            // candidates. KIN, TOKIN, NARIKYO, NARIKEI and NARIGIN are each searched on their own.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, komaSyurui);

            Process agari, syomen, migiAgari, hidariAgari, migiHiki, hidariHiki;
            // The six squares around ms depend only on sengo and ms, so they are computed once
            // before the loop. SENTE's offsets are GOTE's with both components negated. How Offset
            // reads its two numbers and its sengo argument is up to Process.
            if (sengo == Sengo.GOTE)
            {
                agari = ms.Offset(sengo, 0, 1);
                syomen = ms.Offset(sengo, 1, 0);
                migiAgari = ms.Offset(sengo, 1, -1);
                hidariAgari = ms.Offset(sengo, 0, -1);
                migiHiki = ms.Offset(sengo, -1, -1);
                hidariHiki = ms.Offset(sengo, -1, 0);
            }
            else
            {
                agari = ms.Offset(sengo, 0, -1);
                syomen = ms.Offset(sengo, -1, 0);
                migiAgari = ms.Offset(sengo, -1, 1);
                hidariAgari = ms.Offset(sengo, 0, 1);
                migiHiki = ms.Offset(sengo, 1, 1);
                hidariHiki = ms.Offset(sengo, 1, 0);
            }

            // Each square is resolved to this side's board piece there, or null, and wrapped in a
            // one-element array for MatchFirst. The piece at a square may be of any kind, because
            // Btn_AtMasu does not filter by kind.
            Button_Koma[] Btns_Agari = new Button_Koma[] { this.Btn_AtMasu(sengo, agari) };
            Button_Koma[] Btns_Syomen = new Button_Koma[] { this.Btn_AtMasu(sengo, syomen) };
            Button_Koma[] Btns_MigiAgari = new Button_Koma[] { this.Btn_AtMasu(sengo, migiAgari) };
            Button_Koma[] Btns_HidariAgari = new Button_Koma[] { this.Btn_AtMasu(sengo, hidariAgari) };
            Button_Koma[] Btns_MigiHiki = new Button_Koma[] { this.Btn_AtMasu(sengo, migiHiki) };
            Button_Koma[] Btns_HidariHiki = new Button_Koma[] { this.Btn_AtMasu(sengo, hidariHiki) };
            Button_Koma btnTmp;


            foreach (Button_Koma Btn in rsltList)
            {
                // All six flags start false for each candidate, so a hint combination not enabled
                // below is never tested.
                bool checkAgari = false;
                bool checkSyomen = false;
                bool checkMigiAgari = false;
                bool checkHidariAgari = false;
                bool checkMigiHiki = false;
                bool checkHidariHiki = false;

                // Migi enables syomen and migiAgari, Sugu only hidariAgari, Hidari migiHiki and
                // hidariHiki. Anything else enables all six.
                switch (migiHidari)
                {
                    case MigiHidari.Migi:
                        checkSyomen = true;
                        checkMigiAgari = true;
                        break;
                    case MigiHidari.Sugu:
                        checkHidariAgari = true;
                        break;
                    case MigiHidari.Hidari:
                        checkMigiHiki = true;
                        checkHidariHiki = true;
                        break;
                    default:
                        checkAgari = true;
                        checkSyomen = true;
                        checkMigiAgari = true;
                        checkHidariAgari = true;
                        checkMigiHiki = true;
                        checkHidariHiki = true;
                        break;
                }

                // This step only clears flags. Yoru keeps syomen and hidariHiki; Agaru keeps
                // migiAgari, hidariAgari and migiHiki; Hiku keeps only agari. Anything else keeps
                // the migiHidari selection. Examples: Hidari with Yoru leaves only hidariHiki, and
                // Migi with Hiku leaves nothing, so no board piece is returned.
                switch (agaruHiku)
                {
                    case AgaruHiku.Yoru:
                        checkAgari = false;
                        checkMigiAgari = false;
                        checkHidariAgari = false;
                        checkMigiHiki = false;
                        break;
                    case AgaruHiku.Agaru:
                        checkAgari = false;
                        checkSyomen = false;
                        checkHidariHiki = false;
                        break;
                    case AgaruHiku.Hiku:
                        checkSyomen = false;
                        checkMigiAgari = false;
                        checkHidariAgari = false;
                        checkMigiHiki = false;
                        checkHidariHiki = false;
                        break;
                }

                // Cleared per candidate so a previous candidate's MatchFirst value cannot leak
                // into this one. Because && short-circuits, MatchFirst runs only for enabled
                // checks.
                btnTmp = null;

                // The value returned is MatchFirst's result, not Btn itself. A non-null result
                // ends the whole search, with checks tried in the order agari, syomen, migiAgari,
                // hidariAgari, migiHiki, hidariHiki.
                if (checkAgari == true
                    && ((btnTmp = Btn.Masu.MatchFirst(Btns_Agari)) != null)
                    )
                {
                    result = btnTmp;
                    break;
                }
                if (checkSyomen == true
                    && ((btnTmp = Btn.Masu.MatchFirst(Btns_Syomen)) != null)
                    )
                {
                    result = btnTmp;
                    break;
                }
                if (checkMigiAgari == true
                    && ((btnTmp = Btn.Masu.MatchFirst(Btns_MigiAgari)) != null)
                    )
                {
                    result = btnTmp;
                    break;
                }
                if (checkHidariAgari == true
                    && ((btnTmp = Btn.Masu.MatchFirst(Btns_HidariAgari)) != null)
                    )
                {
                    result = btnTmp;
                    break;
                }
                if (checkMigiHiki == true
                    && ((btnTmp = Btn.Masu.MatchFirst(Btns_MigiHiki)) != null)
                    )
                {
                    result = btnTmp;
                    break;
                }
                if (checkHidariHiki == true
                    && ((btnTmp = Btn.Masu.MatchFirst(Btns_HidariHiki)) != null)
                    )
                {
                    result = btnTmp;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 玉
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="ms"></param>
        /// <param name="migiHidari"></param>
        /// <param name="agaruHiku"></param>
        /// <returns></returns>
        public Button_Koma Btn_Oh(Sengo sengo, Process ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {

            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Candidates are this side's board OH; with the starting set there is one per side.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.OH);

            bool migiAgari = false;
            bool hidariAgari = false;
            bool syomen = false;
            bool sujiAgari = false;
            bool migiHiki = false;
            bool hidariHiki = false;
            bool migi = false;
            bool hidari = false;

            foreach (Button_Koma Btn in rsltList)
            {
                migiAgari = false;
                hidariAgari = false;
                syomen = false;
                sujiAgari = false;
                migiHiki = false;
                hidariHiki = false;
                migi = false;
                hidari = false;

                // Every flag is cleared and then set true on each pass, so each condition below
                // holds for GOTE and SENTE alike. The result depends only on sengo and ms, and
                // migiHidari and agaruHiku do not change it.
                migiAgari = true;
                hidariAgari = true;
                syomen = true;
                sujiAgari = true;
                migiHiki = true;
                hidariHiki = true;
                migi = true;
                hidari = true;

                // All eight neighbours of ms are tested in this order: same suji at dan-1; suji-1
                // at dan-1, dan and dan+1; same suji at dan+1; suji+1 at dan+1, dan and dan-1.
                // Example: for ms at suji 5, dan 8, an OH at suji 4, dan 9 matches the fourth
                // test.
                if ((sengo == Sengo.GOTE && migiHiki == true) || (sengo == Sengo.SENTE && migiAgari == true))
                {
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                if ((sengo == Sengo.GOTE && sujiAgari == true) || (sengo == Sengo.SENTE && hidariAgari == true))
                {
                    if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                if ((sengo == Sengo.GOTE && migi == true) || (sengo == Sengo.SENTE && syomen == true))
                {
                    if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                if ((sengo == Sengo.GOTE && hidari == true) || (sengo == Sengo.SENTE && hidariHiki == true))
                {
                    if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                if ((sengo == Sengo.GOTE && migiHiki == true) || (sengo == Sengo.SENTE && migiAgari == true))
                {
                    if (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                if ((sengo == Sengo.GOTE && hidariAgari == true) || (sengo == Sengo.SENTE && sujiAgari == true))
                {
                    if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                if ((sengo == Sengo.GOTE && syomen == true) || (sengo == Sengo.SENTE && migi == true))
                {
                    if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
                if ((sengo == Sengo.GOTE && hidariHiki == true) || (sengo == Sengo.SENTE && hidari == true))
                {
                    if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                    {
                        result = Btn;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 飛車
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="ms"></param>
        /// <param name="migiHidari"></param>
        /// <param name="agaruHiku"></param>
        /// <returns></returns>
        public Button_Koma Btn_Hisya(Sengo sengo, Process ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {

            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Candidates are this side's board HISYA; promoted pieces are handled by Btn_Ryu.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.HISYA);

            Process[] agari;
            Process[] migiMasu;
            Process[] syomen;
            Process[] hidariMasu;

            // Four straight rays of eight steps each, with SENTE's offsets being GOTE's with signs
            // flipped. All eight steps are computed even when they run past the board edge; what
            // Offset yields there is up to Process.
            if (sengo == Sengo.GOTE)
            {
                agari = new Process[8] { 
                    ms.Offset(sengo, 0,1),
                    ms.Offset(sengo, 0,2),
                    ms.Offset(sengo, 0,3),
                    ms.Offset(sengo, 0,4),
                    ms.Offset(sengo, 0,5),
                    ms.Offset(sengo, 0,6),
                    ms.Offset(sengo, 0,7),
                    ms.Offset(sengo, 0,8)
                };
                migiMasu = new Process[8] { 
                    ms.Offset(sengo, 1,0),
                    ms.Offset(sengo, 2,0),
                    ms.Offset(sengo, 3,0),
                    ms.Offset(sengo, 4,0),
                    ms.Offset(sengo, 5,0),
                    ms.Offset(sengo, 6,0),
                    ms.Offset(sengo, 7,0),
                    ms.Offset(sengo, 8,0)
                };
                syomen = new Process[8] { 
                    ms.Offset(sengo, 0,-1),
                    ms.Offset(sengo, 0,-2),
                    ms.Offset(sengo, 0,-3),
                    ms.Offset(sengo, 0,-4),
                    ms.Offset(sengo, 0,-5),
                    ms.Offset(sengo, 0,-6),
                    ms.Offset(sengo, 0,-7),
                    ms.Offset(sengo, 0,-8)
                };
                hidariMasu = new Process[8] { 
                    ms.Offset(sengo, -1,0),
                    ms.Offset(sengo, -2,0),
                    ms.Offset(sengo, -3,0),
                    ms.Offset(sengo, -4,0),
                    ms.Offset(sengo, -5,0),
                    ms.Offset(sengo, -6,0),
                    ms.Offset(sengo, -7,0),
                    ms.Offset(sengo, -8,0)
                };
            }
            else
            {
                agari = new Process[8] { 
                    ms.Offset(sengo, 0,-1),
                    ms.Offset(sengo, 0,-2),
                    ms.Offset(sengo, 0,-3),
                    ms.Offset(sengo, 0,-4),
                    ms.Offset(sengo, 0,-5),
                    ms.Offset(sengo, 0,-6),
                    ms.Offset(sengo, 0,-7),
                    ms.Offset(sengo, 0,-8)
                };
                migiMasu = new Process[8] { 
                    ms.Offset(sengo, -1,0),
                    ms.Offset(sengo, -2,0),
                    ms.Offset(sengo, -3,0),
                    ms.Offset(sengo, -4,0),
                    ms.Offset(sengo, -5,0),
                    ms.Offset(sengo, -6,0),
                    ms.Offset(sengo, -7,0),
                    ms.Offset(sengo, -8,0)
                };
                syomen = new Process[8] { 
                    ms.Offset(sengo, 0,1),
                    ms.Offset(sengo, 0,2),
                    ms.Offset(sengo, 0,3),
                    ms.Offset(sengo, 0,4),
                    ms.Offset(sengo, 0,5),
                    ms.Offset(sengo, 0,6),
                    ms.Offset(sengo, 0,7),
                    ms.Offset(sengo, 0,8)
                };
                hidariMasu = new Process[8] { 
                    ms.Offset(sengo, 1,0),
                    ms.Offset(sengo, 2,0),
                    ms.Offset(sengo, 3,0),
                    ms.Offset(sengo, 4,0),
                    ms.Offset(sengo, 5,0),
                    ms.Offset(sengo, 6,0),
                    ms.Offset(sengo, 7,0),
                    ms.Offset(sengo, 8,0)
                };
            }

            // Each ray becomes an eight-slot array holding this side's board piece at each step,
            // with null where there is none. Pieces of any kind land here, and filling does not
            // stop at the first occupied square. These four arrays are built once and shared by
            // every candidate.
            Button_Koma[] BtnsAgari = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsAgari[i] = this.Btn_AtMasu(sengo, agari[i]);
            }
            Button_Koma[] BtnsMigi = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsMigi[i] = this.Btn_AtMasu(sengo, migiMasu[i]);
            }
            Button_Koma[] BtnsSyomen = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsSyomen[i] = this.Btn_AtMasu(sengo, syomen[i]);
            }
            Button_Koma[] BtnsHidari = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsHidari[i] = this.Btn_AtMasu(sengo, hidariMasu[i]);
            }

            // agariShort tests the agari ray, migi the migiMasu ray, hiki the syomen ray and
            // hidari the hidariMasu ray. Unlike Btn_Gin, the flags are set once, outside the
            // candidate loop.
            bool agariShort = false;
            bool hiki = false;
            bool migi = false;
            bool hidari = false;

            // 上下左右
            switch (migiHidari)
            {
                // Migi or Hidari enables a single ray. Any other hint enables all four.
                case MigiHidari.Migi:
                    migi = true;
                    break;
                case MigiHidari.Hidari:
                    hidari = true;
                    break;
                default:
                    agariShort = true;
                    migi = true;
                    hiki = true;
                    hidari = true;
                    break;
            }

            // This step only clears flags. Yoru keeps migi and hidari, Agaru keeps only hiki, and
            // Hiku keeps only agariShort. So Migi or Hidari combined with Agaru or Hiku leaves no
            // ray enabled, and no board HISYA is returned. Example: no migiHidari hint plus Agaru
            // means only the syomen ray is consulted.
            switch (agaruHiku)
            {
                case AgaruHiku.Yoru:
                    agariShort = false;
                    hiki = false;
                    break;
                case AgaruHiku.Agaru:
                    agariShort = false;
                    migi = false;
                    hidari = false;
                    break;
                case AgaruHiku.Hiku:
                    migi = false;
                    hiki = false;
                    hidari = false;
                    break;
            }

            // ExistsOnaji answers only yes or no, so, unlike Btn_Kin, the HISYA candidate itself
            // is returned. For each candidate the rays are tried in the order agari, migiMasu,
            // syomen, hidariMasu, and the first candidate in Items with a match wins.
            foreach (Button_Koma Btn in rsltList)
            {
                if (agariShort == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsAgari))
                    {
                        result = Btn;
                        break;
                    }
                }
                if (migi == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsMigi))
                    {
                        result = Btn;
                        break;
                    }
                }
                if (hiki == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsSyomen))
                    {
                        result = Btn;
                        break;
                    }
                }
                if (hidari == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsHidari))
                    {
                        result = Btn;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 角
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="ms"></param>
        /// <param name="migiHidari"></param>
        /// <param name="agaruHiku"></param>
        /// <returns></returns>
        public Button_Koma Btn_Kaku(Sengo sengo, Process ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Candidates are this side's board KAKU; promoted pieces are handled by Btn_Uma.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.KAKU);

            Process[] agariMigi;
            Process[] agariHidari;
            Process[] syomenMigi;
            Process[] syomenHidari;

            // Four diagonal rays of eight steps. SENTE uses GOTE's offsets negated, so SENTE's
            // agariMigi holds the same offsets as GOTE's syomenMigi, and SENTE's agariHidari the
            // same as GOTE's syomenHidari.
            if (sengo == Sengo.GOTE)
            {
                agariMigi = new Process[8] { 
                    ms.Offset(sengo, 1,1),
                    ms.Offset(sengo, 2,2),
                    ms.Offset(sengo, 3,3),
                    ms.Offset(sengo, 4,4),
                    ms.Offset(sengo, 5,5),
                    ms.Offset(sengo, 6,6),
                    ms.Offset(sengo, 7,7),
                    ms.Offset(sengo, 8,8)
                };
                agariHidari = new Process[8] { 
                    ms.Offset(sengo, 1,-1),
                    ms.Offset(sengo, 2,-2),
                    ms.Offset(sengo, 3,-3),
                    ms.Offset(sengo, 4,-4),
                    ms.Offset(sengo, 5,-5),
                    ms.Offset(sengo, 6,-6),
                    ms.Offset(sengo, 7,-7),
                    ms.Offset(sengo, 8,-8)
                };
                syomenMigi = new Process[8] { 
                    ms.Offset(sengo, -1,-1),
                    ms.Offset(sengo, -2,-2),
                    ms.Offset(sengo, -3,-3),
                    ms.Offset(sengo, -4,-4),
                    ms.Offset(sengo, -5,-5),
                    ms.Offset(sengo, -6,-6),
                    ms.Offset(sengo, -7,-7),
                    ms.Offset(sengo, -8,-8)
                };
                syomenHidari = new Process[8] { 
                    ms.Offset(sengo, -1,1),
                    ms.Offset(sengo, -2,2),
                    ms.Offset(sengo, -3,3),
                    ms.Offset(sengo, -4,4),
                    ms.Offset(sengo, -5,5),
                    ms.Offset(sengo, -6,6),
                    ms.Offset(sengo, -7,7),
                    ms.Offset(sengo, -8,8)
                };
            }
            else
            {
                agariMigi = new Process[8] { 
                    ms.Offset(sengo, -1,-1),
                    ms.Offset(sengo, -2,-2),
                    ms.Offset(sengo, -3,-3),
                    ms.Offset(sengo, -4,-4),
                    ms.Offset(sengo, -5,-5),
                    ms.Offset(sengo, -6,-6),
                    ms.Offset(sengo, -7,-7),
                    ms.Offset(sengo, -8,-8)
                };
                agariHidari = new Process[8] { 
                    ms.Offset(sengo, -1,1),
                    ms.Offset(sengo, -2,2),
                    ms.Offset(sengo, -3,3),
                    ms.Offset(sengo, -4,4),
                    ms.Offset(sengo, -5,5),
                    ms.Offset(sengo, -6,6),
                    ms.Offset(sengo, -7,7),
                    ms.Offset(sengo, -8,8)
                };
                syomenMigi = new Process[8] { 
                    ms.Offset(sengo, 1,1),
                    ms.Offset(sengo, 2,2),
                    ms.Offset(sengo, 3,3),
                    ms.Offset(sengo, 4,4),
                    ms.Offset(sengo, 5,5),
                    ms.Offset(sengo, 6,6),
                    ms.Offset(sengo, 7,7),
                    ms.Offset(sengo, 8,8)
                };
                syomenHidari = new Process[8] { 
                    ms.Offset(sengo, 1,-1),
                    ms.Offset(sengo, 2,-2),
                    ms.Offset(sengo, 3,-3),
                    ms.Offset(sengo, 4,-4),
                    ms.Offset(sengo, 5,-5),
                    ms.Offset(sengo, 6,-6),
                    ms.Offset(sengo, 7,-7),
                    ms.Offset(sengo, 8,-8)
                };

            }

            // As in Btn_Hisya, each step becomes this side's board piece or null, computed once
            // for all candidates, with no stop at an occupied square.
            Button_Koma[] BtnsAgariMigi = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsAgariMigi[i] = this.Btn_AtMasu(sengo, agariMigi[i]);
            }
            Button_Koma[] BtnsAgariHidari = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsAgariHidari[i] = this.Btn_AtMasu(sengo, agariHidari[i]);
            }
            Button_Koma[] BtnsSyomenMigi = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsSyomenMigi[i] = this.Btn_AtMasu(sengo, syomenMigi[i]);
            }
            Button_Koma[] BtnsSyomenHidari = new Button_Koma[8];
            for (int i = 0; i < 8; i++)
            {
                BtnsSyomenHidari[i] = this.Btn_AtMasu(sengo, syomenHidari[i]);
            }

            bool migiAgari = false;
            bool migiHiki = false;
            bool hidariAgari = false;
            bool hidariHiki = false;

            // 上下左右
            switch (migiHidari)
            {
                // Migi enables migiAgari and migiHiki, Hidari enables hidariAgari and hidariHiki,
                // and any other hint enables all four.
                case MigiHidari.Migi:
                    migiAgari = true;
                    migiHiki = true;
                    break;
                case MigiHidari.Hidari:
                    hidariAgari = true;
                    hidariHiki = true;
                    break;
                default:
                    migiAgari = true;
                    migiHiki = true;
                    hidariAgari = true;
                    hidariHiki = true;
                    break;
            }

            // This step only clears flags. Agaru keeps migiHiki and hidariAgari, and Hiku keeps
            // migiAgari and hidariHiki. Yoru has no case, so it leaves the migiHidari selection as
            // it is. Example: Migi with Agaru keeps only migiHiki, which tests the agariHidari
            // ray.
            switch (agaruHiku)
            {
                case AgaruHiku.Agaru:
                    migiAgari = false;
                    hidariHiki = false;
                    break;
                case AgaruHiku.Hiku:
                    migiHiki = false;
                    hidariAgari = false;
                    break;
            }

            // Flags pair with rays as follows: hidariHiki with syomenHidari, migiAgari with
            // agariMigi, hidariAgari with syomenMigi, migiHiki with agariHidari. The tests run in
            // that order and return the KAKU candidate itself.
            foreach (Button_Koma Btn in rsltList)
            {
                if (hidariHiki == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsSyomenHidari))
                    {
                        result = Btn;
                        break;
                    }
                }
                if (migiAgari == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsAgariMigi))
                    {
                        result = Btn;
                        break;
                    }
                }
                if (hidariAgari == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsSyomenMigi))
                    {
                        result = Btn;
                        break;
                    }
                }
                if (migiHiki == true)
                {
                    if (Btn.Masu.ExistsOnaji(BtnsAgariHidari))
                    {
                        result = Btn;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 龍
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="ms"></param>
        /// <param name="migiHidari"></param>
        /// <param name="agaruHiku"></param>
        /// <returns></returns>
        public Button_Koma Btn_Ryu(Sengo sengo, Process ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {

            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Candidates are this side's board RYU. Unlike Btn_Hisya, the offsets below compare
            // coordinates inline and never look up other pieces, so a match depends only on the
            // candidate's square and ms.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.RYU);

            bool migiAgari;
            bool migiHiki;
            bool hidariAgari;
            bool hidariHiki;
            bool ue;
            bool shita;
            bool migiYoko;
            bool hidariYoko;
            bool migi;
            bool hidari;
            bool yoru;
            bool agaru;
            bool hiku;
            Button_Koma migiRyu;
            Button_Koma hidariRyu;
            Button_Koma agaruRyu;
            Button_Koma hikuRyu;


            foreach (Button_Koma Btn in rsltList)
            {
                // Every flag is cleared per candidate, so hints cannot carry over from a previous
                // pass.
                migiAgari = false;
                migiHiki = false;
                hidariAgari = false;
                hidariHiki = false;
                ue = false;
                shita = false;
                migiYoko = false;
                hidariYoko = false;
                migi = false;
                hidari = false;
                yoru = false;
                agaru = false;
                hiku = false;


                // 後手
                if (sengo == Sengo.GOTE)
                {
                    // A Migi or Hidari hint and a Yoru, Agaru or Hiku hint each set one flag. Any
                    // other value, Sugu included, sets none.
                    switch (migiHidari)
                    {
                        case MigiHidari.Migi:
                            migi = true;
                            break;
                        case MigiHidari.Hidari:
                            hidari = true;
                            break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru:
                            yoru = true;
                            break;
                        case AgaruHiku.Agaru:
                            agaru = true;
                            break;
                        case AgaruHiku.Hiku:
                            hiku = true;
                            break;
                    }

                    // The eight direction checks are enabled only when no hint flag is set. Any
                    // hint leaves them all off, and the answer then comes only from the Btns_Ryu
                    // labels further down.
                    if (!yoru && !migi && !hidari && !agaru && !hiku)
                    {
                        // 斜め
                        hidariAgari = true;
                        hidariHiki = true;
                        migiAgari = true;
                        migiHiki = true;
                        // 上下左右
                        ue = true;
                        shita = true;
                        migiYoko = true;
                        hidariYoko = true;
                    }

                    // 斜め
                    if (hidariAgari == true)
                    {
                        // The diagonals are one step only. Their squares in test order are suji-1
                        // dan-1, suji-1 dan+1, suji+1 dan+1, suji+1 dan-1, and since the four
                        // flags are only ever set together, their names do not change which
                        // squares are tested.
                        if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiAgari == true)
                    {
                        if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariHiki == true)
                    {
                        if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiHiki == true)
                    {
                        if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    // 上下左右
                    if (ue == true)
                    {
                        // The straight lines reach up to eight squares by distance alone, with
                        // nothing checked in between: ue is same suji at dan-1 to dan-8, shita
                        // dan+1 to dan+8, migiYoko suji-1 to suji-8, hidariYoko suji+1 to suji+8.
                        // Example: ms at suji 5, dan 5 and a RYU at suji 5, dan 2 matches ue at
                        // distance 3.
                        if (
                            (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 3 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 4 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 5 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 6 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 7 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (shita == true)
                    {
                        if (
                            (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 3 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 4 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 5 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 6 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 7 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiYoko == true)
                    {
                        if (
                            (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 2 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 3 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 4 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 5 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 6 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 7 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 8 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariYoko == true)
                    {
                        if (
                            (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 2 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 3 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 4 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 5 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 6 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 7 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 8 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    // The hint paths ignore ms. They accept the candidate only if it is the piece
                    // Btns_Ryu gave the requested label. Btns_Ryu runs again for each candidate,
                    // although its answer depends only on the board. The checks run in the order
                    // yoru, migi, hidari, agaru, hiku, and all but the last end in continue, so
                    // only the first set flag counts: Migi with Agaru, for example, never looks at
                    // agaruRyu.
                    if (yoru == true)
                    {
                        // Yoru accepts either labeled piece, testing migiRyu first. When Btns_Ryu
                        // gives no labels, because there are not exactly two RYU or they share a
                        // suji, nothing matches.
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);

                        if (migiRyu != null && migiRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        else if (hidariRyu != null && hidariRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (migi == true)
                    {
                        // A failed migi match moves on to the next candidate without trying
                        // hidari, agaru or hiku.
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);

                        if (migiRyu != null && migiRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hidari == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);
                        if (hidariRyu != null && hidariRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (agaru == true)
                    {
                        // agaruRyu exists only when the two RYU sit on different dan. Side by side
                        // on one dan, Agaru cannot match.
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);
                        if (agaruRyu != null && agaruRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hiku == true)
                    {
                        // Last hint check, so no continue is needed. A candidate that fails here
                        // leaves result unchanged.
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);
                        if (hikuRyu != null && hikuRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                    }
                }

                // 先手
                else if (sengo == Sengo.SENTE)
                {

                    // The SENTE branch repeats the GOTE logic: the hint flags, the all-or-nothing
                    // direction enable and the yoru, migi, hidari, agaru, hiku order are the same.
                    switch (migiHidari)
                    {
                        case MigiHidari.Migi:
                            migi = true;
                            break;
                        case MigiHidari.Hidari:
                            hidari = true;
                            break;
                        default:

                            break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru:
                            yoru = true;
                            break;
                        case AgaruHiku.Agaru:
                            agaru = true;
                            break;
                        case AgaruHiku.Hiku:
                            hiku = true;
                            break;
                        default:

                            break;
                    }

                    if (!yoru && !migi && !hidari && !agaru && !hiku)
                    {
                        // 斜め
                        migiAgari = true;
                        migiHiki = true;
                        hidariAgari = true;
                        hidariHiki = true;
                        // 上下左右
                        ue = true;
                        shita = true;
                        migiYoko = true;
                        hidariYoko = true;
                    }

                    // 斜め
                    if (migiAgari == true)
                    {
                        // The same four diagonal squares in the same order as GOTE, suji-1 dan-1
                        // first, under different flag names. Because the flags are set together,
                        // both branches accept the same candidates.
                        if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariAgari == true)
                    {
                        if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiHiki == true)
                    {
                        if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariHiki == true)
                    {
                        if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    // 上下左右
                    if (ue == true)
                    {
                        if (
                            (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 3 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 4 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 5 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 6 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 7 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan - 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (shita == true)
                    {
                        if (
                            (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 3 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 4 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 5 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 6 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 7 == Btn.Masu.Dan)
                            || (ms.Suji == Btn.Masu.Suji && ms.Dan + 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiYoko == true)
                    {
                        if (
                            (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 2 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 3 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 4 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 5 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 6 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 7 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji - 8 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariYoko == true)
                    {
                        if (
                            (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 2 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 3 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 4 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 5 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 6 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 7 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            || (ms.Suji + 8 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    // Here Btns_Ryu labels with SENTE's rule, so migiRyu is the RYU with the lower
                    // suji and agaruRyu the one with the higher dan.
                    if (yoru == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);

                        if (migiRyu != null && migiRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        else if (hidariRyu != null && hidariRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (migi == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);

                        if (migiRyu != null && migiRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hidari == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);
                        if (hidariRyu != null && hidariRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (agaru == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);
                        if (agaruRyu != null && agaruRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hiku == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.RYU, out migiRyu, out hidariRyu, out agaruRyu, out hikuRyu);
                        if (hikuRyu != null && hikuRyu.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 馬
        /// </summary>
        /// <param name="sengo"></param>
        /// <param name="ms"></param>
        /// <param name="migiHidari"></param>
        /// <param name="agaruHiku"></param>
        /// <returns></returns>
        public Button_Koma Btn_Uma(Sengo sengo, Process ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {

            Button_Koma result = null;
            List<Button_Koma> rsltList;

            // Candidates are this side's board UMA. The layout mirrors Btn_Ryu with the move
            // shapes swapped: straight moves are one step and diagonals reach up to eight.
            rsltList = this.Btns_ByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.UMA);

            bool migiAgari;
            bool migiHiki;
            bool hidariAgari;
            bool hidariHiki;
            bool hidariUe;
            bool migiUe;
            bool hidariShita;
            bool migiShita;
            bool migi;
            bool hidari;
            bool yoru;
            bool agaru;
            bool hiku;
            Button_Koma migiUma;
            Button_Koma hidariUma;
            Button_Koma agaruUma;
            Button_Koma hikuUma;


            foreach (Button_Koma Btn in rsltList)
            {
                migiAgari = false;
                migiHiki = false;
                hidariAgari = false;
                hidariHiki = false;
                hidariUe = false;
                migiUe = false;
                hidariShita = false;
                migiShita = false;
                migi = false;
                hidari = false;
                yoru = false;
                agaru = false;
                hiku = false;


                // 後手
                if (sengo == Sengo.GOTE)
                {
                    switch (migiHidari)
                    {
                        case MigiHidari.Migi:
                            migi = true;
                            break;
                        case MigiHidari.Hidari:
                            hidari = true;
                            break;
                        default:

                            break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru:
                            yoru = true;
                            break;
                        case AgaruHiku.Agaru:
                            agaru = true;
                            break;
                        case AgaruHiku.Hiku:
                            hiku = true;
                            break;
                        default:

                            break;
                    }

                    // As in Btn_Ryu, the eight direction checks run only when no hint flag is set.
                    // Otherwise only the Btns_Ryu labels, computed for UMA, decide.
                    if (!yoru && !migi && !hidari && !agaru && !hiku)
                    {
                        // 上下左右
                        migiAgari = true;
                        migiHiki = true;
                        hidariAgari = true;
                        hidariHiki = true;
                        // 斜め
                        hidariUe = true;
                        migiUe = true;
                        hidariShita = true;
                        migiShita = true;
                    }

                    // 上下左右
                    if (migiAgari == true)
                    {
                        // One-step straight checks, the same for both sides: migiAgari is same
                        // suji at dan-1, hidariAgari suji-1, migiHiki dan+1, hidariHiki suji+1.
                        if (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariAgari == true)
                    {
                        if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiHiki == true)
                    {
                        if (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariHiki == true)
                    {
                        if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    // 斜め
                    if (hidariUe == true)
                    {
                        // Diagonal rays by distance alone, for k from 1 to 8: hidariUe is suji+k
                        // dan-k, migiUe suji-k dan-k, hidariShita suji+k dan+k, migiShita suji-k
                        // dan+k. Example: ms at suji 3, dan 7 and an UMA at suji 6, dan 4 match
                        // hidariUe with k = 3.
                        if (
                            (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                            || (ms.Suji + 2 == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                            || (ms.Suji + 3 == Btn.Masu.Suji && ms.Dan - 3 == Btn.Masu.Dan)
                            || (ms.Suji + 4 == Btn.Masu.Suji && ms.Dan - 4 == Btn.Masu.Dan)
                            || (ms.Suji + 5 == Btn.Masu.Suji && ms.Dan - 5 == Btn.Masu.Dan)
                            || (ms.Suji + 6 == Btn.Masu.Suji && ms.Dan - 6 == Btn.Masu.Dan)
                            || (ms.Suji + 7 == Btn.Masu.Suji && ms.Dan - 7 == Btn.Masu.Dan)
                            || (ms.Suji + 8 == Btn.Masu.Suji && ms.Dan - 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiUe == true)
                    {
                        if (
                            (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                            || (ms.Suji - 2 == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                            || (ms.Suji - 3 == Btn.Masu.Suji && ms.Dan - 3 == Btn.Masu.Dan)
                            || (ms.Suji - 4 == Btn.Masu.Suji && ms.Dan - 4 == Btn.Masu.Dan)
                            || (ms.Suji - 5 == Btn.Masu.Suji && ms.Dan - 5 == Btn.Masu.Dan)
                            || (ms.Suji - 6 == Btn.Masu.Suji && ms.Dan - 6 == Btn.Masu.Dan)
                            || (ms.Suji - 7 == Btn.Masu.Suji && ms.Dan - 7 == Btn.Masu.Dan)
                            || (ms.Suji - 8 == Btn.Masu.Suji && ms.Dan - 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariShita == true)
                    {
                        if (
                            (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                            || (ms.Suji + 2 == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                            || (ms.Suji + 3 == Btn.Masu.Suji && ms.Dan + 3 == Btn.Masu.Dan)
                            || (ms.Suji + 4 == Btn.Masu.Suji && ms.Dan + 4 == Btn.Masu.Dan)
                            || (ms.Suji + 5 == Btn.Masu.Suji && ms.Dan + 5 == Btn.Masu.Dan)
                            || (ms.Suji + 6 == Btn.Masu.Suji && ms.Dan + 6 == Btn.Masu.Dan)
                            || (ms.Suji + 7 == Btn.Masu.Suji && ms.Dan + 7 == Btn.Masu.Dan)
                            || (ms.Suji + 8 == Btn.Masu.Suji && ms.Dan + 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiShita == true)
                    {
                        if (
                            (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                            || (ms.Suji - 2 == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                            || (ms.Suji - 3 == Btn.Masu.Suji && ms.Dan + 3 == Btn.Masu.Dan)
                            || (ms.Suji - 4 == Btn.Masu.Suji && ms.Dan + 4 == Btn.Masu.Dan)
                            || (ms.Suji - 5 == Btn.Masu.Suji && ms.Dan + 5 == Btn.Masu.Dan)
                            || (ms.Suji - 6 == Btn.Masu.Suji && ms.Dan + 6 == Btn.Masu.Dan)
                            || (ms.Suji - 7 == Btn.Masu.Suji && ms.Dan + 7 == Btn.Masu.Dan)
                            || (ms.Suji - 8 == Btn.Masu.Suji && ms.Dan + 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (yoru == true)
                    {
                        // Btns_Ryu labels two UMA exactly as it labels two RYU. The hint handling
                        // matches Btn_Ryu, where only the first set flag in yoru, migi, hidari,
                        // agaru, hiku order counts.
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);

                        if (migiUma != null && migiUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        else if (hidariUma != null && hidariUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (migi == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);

                        if (migiUma != null && migiUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hidari == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);
                        if (hidariUma != null && hidariUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (agaru == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);
                        if (agaruUma != null && agaruUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hiku == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);
                        if (hikuUma != null && hikuUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                    }
                }

                // 先手
                else if (sengo == Sengo.SENTE)
                {

                    // SENTE uses the same hint flags and the same rule that enables all checks or
                    // none.
                    switch (migiHidari)
                    {
                        case MigiHidari.Migi:
                            migi = true;
                            break;
                        case MigiHidari.Hidari:
                            hidari = true;
                            break;
                        default:

                            break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru:
                            yoru = true;
                            break;
                        case AgaruHiku.Agaru:
                            agaru = true;
                            break;
                        case AgaruHiku.Hiku:
                            hiku = true;
                            break;
                        default:

                            break;
                    }

                    if (!yoru && !migi && !hidari && !agaru && !hiku)
                    {
                        // 上下左右
                        migiAgari = true;
                        migiHiki = true;
                        hidariAgari = true;
                        hidariHiki = true;
                        // 斜め
                        hidariUe = true;
                        migiUe = true;
                        hidariShita = true;
                        migiShita = true;
                    }

                    // 上下左右
                    if (migiAgari == true)
                    {
                        // The straight checks test the same squares as in the GOTE branch.
                        if (ms.Suji == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariAgari == true)
                    {
                        if (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiHiki == true)
                    {
                        if (ms.Suji == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariHiki == true)
                    {
                        if (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan == Btn.Masu.Dan)
                        {
                            result = Btn;
                            break;
                        }
                    }
                    // 斜め
                    if (migiUe == true)
                    {
                        // The diagonal rays are tried in a different order from GOTE's, but a
                        // square lies on at most one ray from ms, so the order does not change
                        // which candidate matches.
                        if (
                            (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                            || (ms.Suji - 2 == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                            || (ms.Suji - 3 == Btn.Masu.Suji && ms.Dan - 3 == Btn.Masu.Dan)
                            || (ms.Suji - 4 == Btn.Masu.Suji && ms.Dan - 4 == Btn.Masu.Dan)
                            || (ms.Suji - 5 == Btn.Masu.Suji && ms.Dan - 5 == Btn.Masu.Dan)
                            || (ms.Suji - 6 == Btn.Masu.Suji && ms.Dan - 6 == Btn.Masu.Dan)
                            || (ms.Suji - 7 == Btn.Masu.Suji && ms.Dan - 7 == Btn.Masu.Dan)
                            || (ms.Suji - 8 == Btn.Masu.Suji && ms.Dan - 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariShita == true)
                    {
                        if (
                            (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                            || (ms.Suji + 2 == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                            || (ms.Suji + 3 == Btn.Masu.Suji && ms.Dan + 3 == Btn.Masu.Dan)
                            || (ms.Suji + 4 == Btn.Masu.Suji && ms.Dan + 4 == Btn.Masu.Dan)
                            || (ms.Suji + 5 == Btn.Masu.Suji && ms.Dan + 5 == Btn.Masu.Dan)
                            || (ms.Suji + 6 == Btn.Masu.Suji && ms.Dan + 6 == Btn.Masu.Dan)
                            || (ms.Suji + 7 == Btn.Masu.Suji && ms.Dan + 7 == Btn.Masu.Dan)
                            || (ms.Suji + 8 == Btn.Masu.Suji && ms.Dan + 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (migiShita == true)
                    {
                        if (
                            (ms.Suji - 1 == Btn.Masu.Suji && ms.Dan + 1 == Btn.Masu.Dan)
                            || (ms.Suji - 2 == Btn.Masu.Suji && ms.Dan + 2 == Btn.Masu.Dan)
                            || (ms.Suji - 3 == Btn.Masu.Suji && ms.Dan + 3 == Btn.Masu.Dan)
                            || (ms.Suji - 4 == Btn.Masu.Suji && ms.Dan + 4 == Btn.Masu.Dan)
                            || (ms.Suji - 5 == Btn.Masu.Suji && ms.Dan + 5 == Btn.Masu.Dan)
                            || (ms.Suji - 6 == Btn.Masu.Suji && ms.Dan + 6 == Btn.Masu.Dan)
                            || (ms.Suji - 7 == Btn.Masu.Suji && ms.Dan + 7 == Btn.Masu.Dan)
                            || (ms.Suji - 8 == Btn.Masu.Suji && ms.Dan + 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (hidariUe == true)
                    {
                        if (
                            (ms.Suji + 1 == Btn.Masu.Suji && ms.Dan - 1 == Btn.Masu.Dan)
                            || (ms.Suji + 2 == Btn.Masu.Suji && ms.Dan - 2 == Btn.Masu.Dan)
                            || (ms.Suji + 3 == Btn.Masu.Suji && ms.Dan - 3 == Btn.Masu.Dan)
                            || (ms.Suji + 4 == Btn.Masu.Suji && ms.Dan - 4 == Btn.Masu.Dan)
                            || (ms.Suji + 5 == Btn.Masu.Suji && ms.Dan - 5 == Btn.Masu.Dan)
                            || (ms.Suji + 6 == Btn.Masu.Suji && ms.Dan - 6 == Btn.Masu.Dan)
                            || (ms.Suji + 7 == Btn.Masu.Suji && ms.Dan - 7 == Btn.Masu.Dan)
                            || (ms.Suji + 8 == Btn.Masu.Suji && ms.Dan - 8 == Btn.Masu.Dan)
                            )
                        {
                            result = Btn;
                            break;
                        }
                    }
                    if (yoru == true)
                    {
                        // Labels follow SENTE's rule in Btns_Ryu: lower suji is migi and higher
                        // dan is agaru.
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);

                        if (migiUma != null && migiUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        else if (hidariUma != null && hidariUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (migi == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);

                        if (migiUma != null && migiUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hidari == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);
                        if (hidariUma != null && hidariUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (agaru == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);
                        if (agaruUma != null && agaruUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                        continue;
                    }
                    if (hiku == true)
                    {
                        Btns_Ryu(sengo, KomaSyurui.UMA, out migiUma, out hidariUma, out agaruUma, out hikuUma);
                        if (hikuUma != null && hikuUma.Masu.MatchMasu(Btn.Masu))
                        {
                            result = Btn;
                            break;
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// マス＋駒種類
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="syurui"></param>
        /// <returns></returns>
        public Button_Koma Btn_ByDestination(Sengo sengo, Process ms, KomaSyurui syurui, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            Button_Koma result = null;

            // Dispatches on exact kind. KIN, TOKIN, NARIKYO, NARIKEI and NARIGIN share Btn_Kin,
            // which receives syurui so only that exact kind is searched. Kinds without a case
            // leave result null and go straight to the fallback.
            switch (syurui)
            {
                case KomaSyurui.FU:
                    result = this.Btn_Fu(sengo, ms);
                    break;
                case KomaSyurui.KYO:
                    result = this.Btn_Kyo(sengo, ms);
                    break;
                case KomaSyurui.KEI:
                    result = this.Btn_Kei(sengo, ms, migiHidari);
                    break;
                case KomaSyurui.GIN:
                    result = this.Btn_Gin(sengo, ms, migiHidari, agaruHiku);
                    break;
                case KomaSyurui.KIN:
                case KomaSyurui.TOKIN:
                case KomaSyurui.NARIKYO:
                case KomaSyurui.NARIKEI:
                case KomaSyurui.NARIGIN:
                    result = this.Btn_Kin(sengo, syurui, ms, migiHidari, agaruHiku);
                    break;
                case KomaSyurui.OH:
                    result = this.Btn_Oh(sengo, ms, migiHidari, agaruHiku);
                    break;
                case KomaSyurui.HISYA:
                    result = this.Btn_Hisya(sengo, ms, migiHidari, agaruHiku);
                    break;
                case KomaSyurui.KAKU:
                    result = this.Btn_Kaku(sengo, ms, migiHidari, agaruHiku);
                    break;
                case KomaSyurui.RYU:
                    result = this.Btn_Ryu(sengo, ms, migiHidari, agaruHiku);
                    break;
                case KomaSyurui.UMA:
                    result = this.Btn_Uma(sengo, ms, migiHidari, agaruHiku);
                    break;
                default:

                    break;
            }

            // 以上で見つからないなら、持駒から探す
            if (result == null)
            {
                // The fallback runs whenever the board search gives null, including when a hint
                // combination switched every check off. It fires only if some piece is in
                // SENTE_KOMADAI or GOTE_KOMADAI, but it searches only the okiba
                // Converter.SengoToKomadaiOkiba gives for sengo. With no KOMADAI pieces at all,
                // null is returned.
                foreach (Button_Koma item in this.Items)
                {
                    if (Okiba.SENTE_KOMADAI == item.Masu.Okiba || Okiba.GOTE_KOMADAI == item.Masu.Okiba)
                    {
                        // The call does not depend on item, so repeating it for every KOMADAI
                        // piece gives the same value each time. Matching goes through
                        // Btn_BySyuruiIgnoreCase, so a piece whose kind converts to the same value
                        // as syurui is accepted.
                        result = this.Btn_BySyuruiIgnoreCase(Converter.SengoToKomadaiOkiba(sengo), syurui);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 將棋盤上で選択状態になっているマーカーはひとつしか無い
        /// その他のマーカーは無選択状態にする
        /// </summary>
        public void ClearAllSelectedFlag()
        {
            // Resets both selection flags on every piece. Btn_Selected returns the last Selected
            // piece in Items, so clearing first leaves only pieces flagged afterwards as
            // candidates.
            foreach (Button_Koma item in this.Items)
            {
                item.Selected = false;
                item.SelectFirstTouch = false;
            }
        }
        public void ClearAllMovedFlag()
        {
            // Clears Moved on every piece. Btn_MovedKoma picks the last flagged piece, so clearing
            // first leaves only pieces flagged afterwards. A clone made earlier keeps its own
            // Moved values, because Clone builds new buttons.
            foreach (Button_Koma item in this.Items)
            {
                item.Moved = false;
            }
        }
    }
}
