/*
 * Carries one piece placement: its side, its current and previous area, its current and previous
 * square, and its current and previous kind. Negative sentinel numbers stand for coordinates that
 * are not board squares. Sasu shifts the current square, area and kind into the source fields and
 * takes new ones from a destination. Src then rebuilds the origin as its own Process, and DoneMove
 * compares the two. The Match methods accept only coordinates from 1 to 9, ToText renders the
 * source and destination as four segments, and the Button_Koma helpers compare side and kind
 * against each button's Masu.
 */
namespace Galdetec.KifuNarabe
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    // 先手だ後手だ、場から来たんじゃないか、取られたのか、取られていない空のコマだとか、分からんので作った入れ物
    [Serializable()]
    public class Process
    {
        /// <summary>
        /// Each sentinel pair is negative and distinct from the others, so it can never collide
        /// with a board coordinate. ToText turns each one into a fixed marker character instead of
        /// a number. The Match methods reject all of them through the 1..9 range check.
        /// </summary>
        public const int INITIALIZED_SUJI = -98;
        public const int INITIALIZED_DAN = -98;

        public const int KOMABUKURO_SUJI = -97;
        public const int KOMABUKURO_DAN = -97;

        public const int BUTTON_SUJI = -96;
        public const int BUTTON_DAN = -96;

        public const int ERROR_SUJI = -95;
        public const int ERROR_DAN = -95;

        public const int ITTEMAE_KYOKUMEN_SUJI = -94;
        public const int ITTEMAE_KYOKUMEN_DAN = -94;

        public const int TUKAWANAI_SRCSRC_SUJI = -93;
        public const int TUKAWANAI_SRCSRC_DAN = -93;

        public const int DA_SUJI = -92;
        public const int DA_DAN = -92;

        /// <summary>
        /// The board range is inclusive at both ends. MatchSuji, MatchDan and InAitejin derive
        /// their bounds from these constants, so changing them moves every range test.
        /// </summary>
        public const int YUKO_SUJI_MIN = 1;
        public const int YUKO_SUJI_MAX = 9;

        public const int YUKO_DAN_MIN = 1;
        public const int YUKO_DAN_MAX = 9;

        private Sengo sengo;

        public Sengo Sengo
        {
            get { return sengo; }
        }

        private Okiba okiba;
   
        public Okiba Okiba
        {
            get { return okiba; }
        }

        /// <summary>
        /// The area the piece was in before the last Sasu. The copy constructor and Src pass it
        /// through unchanged, and IsDaAction tests it.
        /// </summary>
        private Okiba srcOkiba;
        
        public Okiba SrcOkiba
        {
            get { return srcOkiba; }
        }

        private int suji;
        
        public virtual int Suji
        {
            get { return suji; }
        }

        private int dan;
        
        public int Dan
        {
            get { return dan; }
        }

        private int srcSuji;

        public virtual int SrcSuji
        {
            get { return srcSuji; }
        }

        private int srcDan;

        public virtual int SrcDan
        {
            get { return srcDan; }
        }

        private KomaSyurui syurui;
        
        public KomaSyurui Syurui
        {
            get { return syurui; }
        }

        private KomaSyurui srcSyurui;
        
        public KomaSyurui SrcSyurui
        {
            get { return srcSyurui; }
        }

        #region Public インスタンシエーション……
        #region ……From Process
        /// <summary>
        /// コピー コンストラクター
        /// </summary>
        /// <param name="sengo">先後</param>
        /// <param name="okiba">置いた場所</param>
        /// <param name="srcOkiba">元々置いてあった場所</param>
        /// <param name="dst">筋、段、種類のコピー元</param>
        public Process(Sengo sengo, Okiba okiba, Okiba srcOkiba, Process dst)
        {
            this.sengo = sengo;

            this.okiba = okiba;
            this.srcOkiba = srcOkiba;
            
            // Only the destination coordinates and both kinds are copied from dst, and a null dst
            // throws. The source square is reset to 0, which is neither a sentinel nor a board
            // coordinate. ToText therefore prints "0" for the source suji and whatever
            // Converter.IntToAlphabet returns for 0 as the source dan.
            this.suji = dst.Suji;
            this.dan = dst.Dan;
            this.srcSuji = 0;
            this.srcDan = 0;
            this.syurui = dst.Syurui;
            this.srcSyurui = dst.SrcSyurui;
        }
        #endregion

        /// <summary>
        /// マス番号を作成します。
        /// </summary>
        /// <param name="sengo">先後</param>
        /// <param name="okiba">置いた場所</param>
        /// <param name="srcOkiba">元々置いてあった場所</param>
        /// <param name="suji">筋</param>
        /// <param name="dan">段</param>
        /// <param name="srcSuji">移動元の筋</param>
        /// <param name="srcDan">移動元の段</param>
        /// <param name="syurui">駒の種類</param>
        /// <param name="srcSyurui">移動元の駒の種類</param>
        public Process(Sengo sengo, Okiba okiba, Okiba srcOkiba, int suji, int dan, int srcSuji, int srcDan, KomaSyurui syurui, KomaSyurui srcSyurui)
        {
            this.sengo = sengo;

            this.okiba = okiba;
            this.srcOkiba = srcOkiba;

            this.suji = suji;
            this.dan = dan;
            
            this.srcSuji = srcSuji;
            this.srcDan = srcDan;
            
            this.srcSyurui = srcSyurui;
            this.syurui = syurui;
        }
        #endregion
        #region Public メソッド……

        /// <summary>
        /// このマス番号のsrcマス番号を返す
        /// 用途：盤上のボタンのマスへの指定で、ひとまとめにして比較したいとき
        /// </summary>
        /// <returns></returns>
        public Process Src()
        {
            // The source square becomes the new object's square and SrcSyurui its kind. Its own
            // source is filled with the TUKAWANAI sentinels and FU. Okiba and SrcOkiba are passed
            // through unchanged, so Match against this result compares only coordinates. For
            // example, a piece now at (7,6) that came from (7,7) yields a Process at (7,7).
            return new Process(this.Sengo, this.Okiba, SrcOkiba, srcSuji, srcDan, TUKAWANAI_SRCSRC_SUJI, TUKAWANAI_SRCSRC_DAN, SrcSyurui, KomaSyurui.FU);
        }

        /// <summary>
        /// 置き場どうしの比較
        /// </summary>
        /// <param name="okiba2"></param>
        /// <returns></returns>
        public bool MatchOkiba(Okiba okiba2)
        {
            return this.okiba == okiba2;
        }

        public bool MatchOkiba(Process m2)
        {
            return this.MatchOkiba(m2.Okiba);
        }
        
        public bool MatchSengo(Process m2)
        {
            return this.sengo == m2.sengo;
        }

        public bool MatchSuji(int suji2)
        {
            // The result is true only when this.suji lies in 1..9 and equals suji2. A sentinel
            // never matches, even itself: with suji -98 and suji2 -98 the range test fails first.
            return YUKO_SUJI_MIN <= this.suji && suji == suji2 && this.suji <= YUKO_SUJI_MAX;
        }

        public bool MatchSuji(Process m2)
        {
            return MatchSuji(m2.Suji);
        }

        public bool MatchDan(int dan2)
        {
            // Same rule as MatchSuji applied to dan. Because this side must be in range and equal,
            // m2's value is effectively range-checked too.
            return YUKO_DAN_MIN <= this.dan && this.dan <= YUKO_DAN_MAX && this.dan == dan2;
        }

        public bool MatchDan(Process m2)
        {
            return MatchDan(m2.Dan);
        }


        /// <summary>
        /// 筋と段を直接判定します。
        /// </summary>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public bool MatchMasu(object obj2)
        {
            bool b = false;
            // `is` is false for null and for any other type, so either one gives false without
            // throwing. Side and area are ignored; only the board square counts.
            if (obj2 is Process)
            {
                Process m2 = (Process)obj2;

                b = this.MatchSuji(m2) && this.MatchDan(m2);
            }
            return b;
        }


        public bool MatchKoma(object obj2)
        {
            bool b = false;
            if (obj2 is Process)
            {
                Process m2 = (Process)obj2;

                // Like MatchMasu, but the side must also be equal. The area is still ignored.
                b = this.MatchSengo(m2) && this.MatchSuji(m2) && this.MatchDan(m2);
            }
            return b;
        }
        
        public bool Match(Process masu2)
        {
            // Unlike MatchKoma, this compares the area instead of the side, and it needs a
            // non-null argument.
            return this.MatchOkiba(masu2) && this.MatchSuji(masu2) && this.MatchDan(masu2);
        }

        public bool ExistsIn(List<Process> masu2Arr)
        {
            bool exist = false;
            foreach (Process m2 in masu2Arr)
            {

                // Null entries are skipped and the loop stops at the first hit. The test uses the
                // same side-and-square rule as MatchKoma, so an empty list gives false.
                if (m2 != null && this.MatchSengo(m2) && this.MatchSuji(m2) && this.MatchDan(m2))
                {
                    exist = true;
                    break;
                }
            }
            return exist;
        }

        public Process Offset(Sengo sengo, int offsetSuji, int offsetDan)
        {
            // The side comes from the argument and the offsets are added without a range check.
            // For example, (5,5) offset by (-1,+2) gives (4,7), while (1,1) offset by (-1,0) gives
            // suji 0, which no Match call will accept.
            return new Process(sengo, this.Okiba, SrcOkiba, Suji + offsetSuji, Dan + offsetDan, SrcSuji, SrcDan, Syurui, SrcSyurui);
        }

        public string ToText()
        {
            // The text is built from four segments in order: source suji, source dan, suji, dan.
            // Each sentinel becomes a marker character. Plain suji values print as integers and
            // plain dan values go through Converter.IntToAlphabet, so source (7,7) and square
            // (7,6) give "7", IntToAlphabet(7), "7", IntToAlphabet(6).
            StringBuilder sb = new StringBuilder();

            String sRet = null;
            switch (this.SrcSuji)
            {
                case BUTTON_SUJI:
                    {
                        sRet = "ボ";
                        break;
                    }
                case ERROR_SUJI:
                    {
                        sRet = "エ";
                        break;
                    }
                case ITTEMAE_KYOKUMEN_SUJI:
                    {
                        sRet = "前";
                        break;
                    }
                case KOMABUKURO_SUJI:
                    {
                        sRet = "袋";
                        break;
                    }
                // For a source suji of DA_SUJI, the segment depends on the piece kind via
                // Converter.SyuruiToSfenDa, not on a fixed marker.
                case Process.DA_SUJI:
                    {
                        sRet = Converter.SyuruiToSfenDa(this.Syurui);
                        break;
                    }
                case TUKAWANAI_SRCSRC_SUJI:
                    {
                        sRet = "ソ";
                        break;
                    }
                case INITIALIZED_SUJI:
                    {
                        sRet = "Ｉ";

                        break;
                    }
                default:
                    {
                        sRet = this.SrcSuji.ToString();
                        break;
                    }
            }
            sb.Append(sRet);
            switch (this.SrcDan)
            {
                case BUTTON_DAN:
                    {
                        sRet = "ボ";
                        break;
                    }

                case ERROR_DAN:
                    {
                        sRet = "エ";
                        break;
                    }

                case ITTEMAE_KYOKUMEN_DAN:
                    {
                        sRet = "前";
                        break;
                    }

                case KOMABUKURO_DAN:
                    {
                        sRet = "袋";
                        break;
                    }

                case Process.DA_DAN:
                    {
                        sRet = "*";
                        break;
                    }

                case TUKAWANAI_SRCSRC_DAN:
                    {
                        sRet = "ソ";
                        break;
                    }

                case INITIALIZED_DAN:
                    {
                        sRet = "Ｕ";
                        break;
                    }

                default:
                    {
                        sRet = Converter.IntToAlphabet(this.SrcDan);
                        break;
                    }
            }
            sb.Append(sRet);
            switch (this.Suji)
            {
                case BUTTON_SUJI:
                    {
                        sRet = "ボ";
                        break;
                    }

                case ERROR_SUJI:
                    {
                        sRet = "エ";
                        break;
                    }

                case ITTEMAE_KYOKUMEN_SUJI:
                    {
                        sRet = "前";
                        break;
                    }

                case KOMABUKURO_SUJI:
                    {
                        sRet = "袋";
                        break;
                    }

                case Process.DA_SUJI:
                    {
                        sRet = "Ｄ";
                        break;
                    }

                case TUKAWANAI_SRCSRC_SUJI:
                    {
                        sRet = "ソ";
                        break;
                    }

                case INITIALIZED_SUJI:
                    {
                        sRet = "Ｉ";
                        break;
                    }
                default:
                    {
                        sRet = this.Suji.ToString();
                        break;
                    }
            }
            sb.Append(sRet);

            switch (this.Dan)
            {
                case BUTTON_DAN:
                    {
                        sRet = "ボ";
                        break;
                    }

                case ERROR_DAN:
                    {
                        sRet = "エ";
                        break;
                    }

                case ITTEMAE_KYOKUMEN_DAN:
                    {
                        sRet = "前";
                        break;
                    }

                case KOMABUKURO_DAN:
                    {
                        sRet = "袋";
                        break;
                    }

                case Process.DA_DAN:
                    {
                        sRet = "Ｄ";
                        break;
                    }

                case TUKAWANAI_SRCSRC_DAN:
                    {
                        sRet = "ソ";
                        break;
                    }

                case INITIALIZED_DAN:
                    {
                        sRet = "Ｕ";
                        break;
                    }

                default:
                    {
                        sRet = Converter.IntToAlphabet(this.Dan);
                        break;
                    }
            }
            sb.Append(sRet);
            // "+" is appended only when the current kind is promoted and the source kind is not. A
            // piece that was already promoted before the move gets no suffix.
            if (this.Nari && !this.PreNari)
            {
                sb.Append("+");
            }
            return sb.ToString();
        }


        /// <summary>
        /// ToText と同じ文字列を返します。
        /// </summary>
        /// <returns>ToText と同じ文字列</returns>
        public override string ToString()
        {
            // String concatenation and any other ToString caller get the same four-segment text.
            return this.ToText();
        }

        #endregion
        #region Public 座標……
        /// <summary>
        /// 出元 → 出先 の代入、これ一つで出元に出先は代入し終わるようにした……
        /// </summary>
        /// <param name="dst"></param>
        public void Sasu(Process dst)
        {
            // Each old coordinate is saved into its source field before being overwritten. If
            // these pairs were reversed, the source would end up equal to the destination and
            // DoneMove would report no move. Example: a piece at (7,7) given dst (7,6) ends with
            // source (7,7) and square (7,6).
            this.srcSuji = Suji;
            this.suji = dst.Suji;
            this.srcDan = Dan;
            this.dan = dst.Dan;

            KomaSyurui tempSrcSyurui;
            // A dst kind of UNKNOWN means "keep what this object already has", so the destination
            // can carry only coordinates. Any other value replaces the kind.
            if (KomaSyurui.UNKNOWN == dst.SrcSyurui) 
            {
                tempSrcSyurui = this.SrcSyurui;
            }
            else
            {
                tempSrcSyurui = dst.SrcSyurui;
            }
            this.srcSyurui = tempSrcSyurui;

            KomaSyurui tempSyurui;
            if (KomaSyurui.UNKNOWN == dst.Syurui)
            {
                tempSyurui = this.Syurui;
            }
            else
            {
                tempSyurui = dst.Syurui;
            }
            this.syurui = tempSyurui;

            sengo = dst.Sengo;
            // The old area must be stored in srcOkiba before okiba is overwritten from dst, or the
            // origin area would be lost.
            srcOkiba = this.okiba;
            this.okiba = dst.Okiba;
        }

        public bool DoneMove()
        {
            // Src keeps the same area, so the result depends only on coordinates. It is true when
            // the square is outside 1..9 or differs from the source square. A Sasu onto the same
            // board square gives false.
            return !(this.Match(this.Src()));
        }
        #endregion
        #region Public 成駒判定……

        /// <summary>
        /// 駒の種類を生駒にしたものを返します。
        /// </summary>
        /// <returns>生駒にした種類</returns>
        public KomaSyurui ToFunariCase()
        {
            return Converter.SyuruiToFunariCase(this.Syurui);
        }

        public KomaSyurui ToNariCase()
        {
            return Converter.SyuruiToNariCase(this.Syurui);
        }

        /// <summary>
        /// 駒の符号
        /// </summary>
        public String Text_Label
        {
            get
            {
                return Converter.SyuruiToLabel(this.Syurui);
            }
        }

        /// <summary>
        /// 移動元の種類は成駒か
        /// </summary>
        public bool PreNari
        {
            get
            {
                // Kind-to-promotion lookups are delegated to Converter. PreNari reads the source
                // kind, Nari the current kind, and ToText combines both.
                return Converter.SyuruiToNari(this.SrcSyurui);
            }
        }

        /// <summary>
        /// 成駒か
        /// </summary>
        public bool Nari
        {
            get
            {
                return Converter.SyuruiToNari(this.Syurui);
            }
        }

        /// <summary>
        /// 移動元が将棋盤以外か
        /// </summary>
        public bool IsDaAction
        {
            get
            {
                // Any SrcOkiba other than SHOGIBAN counts, whatever that area is.
                return Okiba.SHOGIBAN != this.SrcOkiba;
            }
        }

        /// <summary>
        /// this (Process)のマスに相当するコマは、引数の Button_Koma と同じ先後・種類のコマか？
        /// </summary>
        /// <param name="koma2"></param>
        /// <returns></returns>
        public bool OnajiKoma(Button_Koma koma2)
        {
            bool ret = false;
            // Only side and kind are compared against koma2.Masu. The button's square is ignored,
            // and a null button gives false.
            if (null != koma2 && this.Sengo == koma2.Masu.Sengo
                && this.Syurui == koma2.Masu.Syurui)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// this (Process)のマスに相当するコマは、引数のButton_Koma Array達と異なるコマだったか？
        /// </summary>
        /// <param name="kGroupArgs"></param>
        /// <returns></returns>
        public bool NeverOnaji(params Button_Koma[][] kGroupArgs)
        {
            // The result starts as true and turns false at the first button in any group with the
            // same side and kind. The inner break and the outer check end both loops together.
            // Null buttons are skipped, and no groups at all gives true.
            bool ret = true;

            foreach (Button_Koma[] koma2Arr in kGroupArgs)
            {
                foreach (Button_Koma koma2 in koma2Arr)
                {
                    if (null != koma2 && this.Sengo == koma2.Masu.Sengo && this.Syurui == koma2.Masu.Syurui)
                    {
                        ret = false;
                        break;
                    }
                }
                if (!ret)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// this (Process)のマスに相当するコマは、引数のButton_Koma Array達と同一コマだったか？
        /// </summary>
        /// <param name="kGroupArgs"></param>
        /// <returns></returns>
        public bool ExistsOnaji(params Button_Koma[][] kGroupArgs)
        {
            // Same matching rule as NeverOnaji with the opposite result for the same arguments:
            // true at the first hit, false when no groups are passed.
            bool ret = false;

            foreach (Button_Koma[] koma2Arr in kGroupArgs)
            {
                foreach (Button_Koma koma2 in koma2Arr)
                {
                    if (null != koma2 && this.Sengo == koma2.Masu.Sengo && this.Syurui == koma2.Masu.Syurui)
                    {
                        ret = true;
                        break;
                    }
                }
                if (ret)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// this (Process)のマスに相当するコマは、引数のButton_Koma Array達のうち同一コマを見つけたらそのインスタンスを返し、無ければ nullを返す。
        /// </summary>
        /// <param name="kGroupArgs"></param>
        /// <returns></returns>
        public Button_Koma MatchFirst(params Button_Koma[][] kGroupArgs)
        {
            // Search runs in group order, then array order, so when several buttons match, the
            // earliest one wins.
            Button_Koma ret = null;

            foreach (Button_Koma[] koma2Arr in kGroupArgs)
            {
                foreach (Button_Koma koma in koma2Arr)
                {
                    if (null != koma && this.Sengo == koma.Masu.Sengo && this.Syurui == koma.Masu.Syurui)
                    {
                        ret = koma;
                        break;
                    }
                }
                if (null != ret)
                {
                    break;
                }
            }
            return ret;
        }


        public bool Contains(Process masu)
        {
            bool ret = false;
            // Match checks area equality and that both squares are in range and equal, so this
            // gives the same answer as this.Match(masu).
            if (masu.Match(this))
            {
                ret = true;
            }
            return ret;
        }

        public bool InAitejin()
        {
            // With MAX 9 and MIN 1, GOTE needs dan 7 or more and SENTE needs dan 3 or less. Each
            // side checks only one bound: SENTE at dan 4 gives false, while SENTE with a negative
            // sentinel dan gives true.
            return Sengo.GOTE == Sengo && YUKO_DAN_MAX - 2 <= this.Dan
                || Sengo.SENTE == Sengo && !(this.Dan > YUKO_DAN_MIN + 2);
        }
        #endregion
    }
}
