/*
 * Maps between piece kinds, sides, places and the strings used in Japanese move notation, board
 * labels and SFEN. Each method is a stateless lookup, and a value the tables do not list becomes a
 * neutral or error value (UNKNOWN, ERROR_SUJI, ERROR_DAN, NO_USE_ARG, ERROR, None, Invisible or an
 * empty string). SyuruiToNariCase and SyuruiToFunariCase undo each other over the six promotable
 * kinds. Every name that SyuruiToFugo gives for the fourteen listed kinds reads back to the same
 * kind through MojiToSyurui.
 */
namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 文字列、列挙型の変換です。
    /// </summary>
    public abstract class Converter
    {
        /// <summary>
        /// 駒の種類を生駒にします。
        /// </summary>
        public static KomaSyurui SyuruiToFunariCase(KomaSyurui syurui)
        {
            // Unpromoted kinds and any other value come back unchanged, so this can be applied to
            // any kind.
            switch (syurui)
            {
                case KomaSyurui.TOKIN: return KomaSyurui.FU;
                case KomaSyurui.NARIKYO: return KomaSyurui.KYO;
                case KomaSyurui.NARIKEI: return KomaSyurui.KEI;
                case KomaSyurui.NARIGIN: return KomaSyurui.GIN;
                case KomaSyurui.RYU: return KomaSyurui.HISYA;
                case KomaSyurui.UMA: return KomaSyurui.KAKU;
                default: return syurui;
            }
        }

        /// <summary>
        /// 駒の種類を成駒にします。金、玉は成りません。
        /// </summary>
        public static KomaSyurui SyuruiToNariCase(KomaSyurui syurui)
        {
            // KIN, OH and kinds that are already promoted fall to default and are returned as they
            // are; for example, KIN stays KIN.
            switch (syurui)
            {
                case KomaSyurui.FU: return KomaSyurui.TOKIN;
                case KomaSyurui.KYO: return KomaSyurui.NARIKYO;
                case KomaSyurui.KEI: return KomaSyurui.NARIKEI;
                case KomaSyurui.GIN: return KomaSyurui.NARIGIN;
                case KomaSyurui.HISYA: return KomaSyurui.RYU;
                case KomaSyurui.KAKU: return KomaSyurui.UMA;
                default: return syurui;
            }
        }

        /// <summary>
        /// 成駒か。
        /// </summary>
        public static bool SyuruiToNari(KomaSyurui syurui)
        {
            // True for exactly the six kinds that SyuruiToFunariCase changes.
            switch (syurui)
            {
                case KomaSyurui.TOKIN:
                case KomaSyurui.NARIKYO:
                case KomaSyurui.NARIKEI:
                case KomaSyurui.NARIGIN:
                case KomaSyurui.RYU:
                case KomaSyurui.UMA:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 駒の符号（棋譜、HTMLでの名前）
        /// </summary>
        public static string SyuruiToFugo(KomaSyurui syurui)
        {
            // Promoted lance, knight and silver take two characters in a move text, while their
            // board labels use one (杏, 圭, 全). Every other kind uses its label.
            switch (syurui)
            {
                case KomaSyurui.NARIKYO: return "成香";
                case KomaSyurui.NARIKEI: return "成桂";
                case KomaSyurui.NARIGIN: return "成銀";
                default: return Converter.SyuruiToLabel(syurui);
            }
        }

        /// <summary>
        /// 盤上に表示する駒の一文字
        /// </summary>
        public static string SyuruiToLabel(KomaSyurui syurui)
        {
            switch (syurui)
            {
                case KomaSyurui.FU: return "歩";
                case KomaSyurui.KYO: return "香";
                case KomaSyurui.KEI: return "桂";
                case KomaSyurui.GIN: return "銀";
                case KomaSyurui.KIN: return "金";
                case KomaSyurui.HISYA: return "飛";
                case KomaSyurui.KAKU: return "角";
                case KomaSyurui.OH: return "玉";
                case KomaSyurui.TOKIN: return "と";
                case KomaSyurui.NARIKYO: return "杏";
                case KomaSyurui.NARIKEI: return "圭";
                case KomaSyurui.NARIGIN: return "全";
                case KomaSyurui.RYU: return "竜";
                case KomaSyurui.UMA: return "馬";
                // A kind with no label, such as UNKNOWN, gives an empty string.
                default: return "";
            }
        }

        /// <summary>
        /// 棋譜の駒の名前を、駒の種類にします。
        /// </summary>
        public static KomaSyurui MojiToSyurui(string moji)
        {
            // Accepts the two-character promoted names and alternative characters. Anything else,
            // including the board-only label 全, gives UNKNOWN.
            switch (moji)
            {
                case "歩": return KomaSyurui.FU;
                case "香": return KomaSyurui.KYO;
                case "桂": return KomaSyurui.KEI;
                case "銀": return KomaSyurui.GIN;
                case "金": return KomaSyurui.KIN;
                case "飛": return KomaSyurui.HISYA;
                case "角": return KomaSyurui.KAKU;
                // 王 and 玉 both read as OH, while SyuruiToLabel writes 玉.
                case "王":
                case "玉": return KomaSyurui.OH;
                case "と": return KomaSyurui.TOKIN;
                case "成香": return KomaSyurui.NARIKYO;
                case "成桂": return KomaSyurui.NARIKEI;
                case "成銀": return KomaSyurui.NARIGIN;
                // 竜 and 龍 both read as RYU.
                case "竜":
                case "龍": return KomaSyurui.RYU;
                case "馬": return KomaSyurui.UMA;
                default: return KomaSyurui.UNKNOWN;
            }
        }

        /// <summary>
        /// ▲△を先後にします。
        /// </summary>
        public static Sengo SengoToEnum(string moji)
        {
            // Only the two side marks are known; any other string gives NO_USE_ARG.
            switch (moji)
            {
                case "▲": return Sengo.SENTE;
                case "△": return Sengo.GOTE;
                default: return Sengo.NO_USE_ARG;
            }
        }

        /// <summary>
        /// 先後（漢字表記）
        /// </summary>
        public static string SengoToKanji(Sengo sengo)
        {
            switch (sengo)
            {
                case Sengo.SENTE: return "先手";
                case Sengo.GOTE: return "後手";
                default: return "";
            }
        }

        /// <summary>
        /// 先後の駒台
        /// </summary>
        public static Okiba SengoToKomadaiOkiba(Sengo sengo)
        {
            // A side that is neither SENTE nor GOTE gives Okiba.ERROR.
            switch (sengo)
            {
                case Sengo.SENTE: return Okiba.SENTE_KOMADAI;
                case Sengo.GOTE: return Okiba.GOTE_KOMADAI;
                default: return Okiba.ERROR;
            }
        }

        /// <summary>
        /// 半角、全角、漢数字の筋（段）を数にします。
        /// </summary>
        public static int SujiToInt(string moji)
        {
            // Serves for both file and rank. Half-width, full-width and kanji digits 1 to 9 give
            // their number (六 gives 6). Anything else, including an empty string or 10, gives
            // ERROR_SUJI.
            switch (moji)
            {
                case "1": case "１": case "一": return 1;
                case "2": case "２": case "二": return 2;
                case "3": case "３": case "三": return 3;
                case "4": case "４": case "四": return 4;
                case "5": case "５": case "五": return 5;
                case "6": case "６": case "六": return 6;
                case "7": case "７": case "七": return 7;
                case "8": case "８": case "八": return 8;
                case "9": case "９": case "九": return 9;
                default: return Process.ERROR_SUJI;
            }
        }

        /// <summary>
        /// 右、左、直
        /// </summary>
        public static MigiHidari StrToMigiHidari(string moji)
        {
            // Any other string gives None, so a missing mark is not an error.
            switch (moji)
            {
                case "右": return MigiHidari.Migi;
                case "左": return MigiHidari.Hidari;
                case "直": return MigiHidari.Sugu;
                default: return MigiHidari.None;
            }
        }

        /// <summary>
        /// 寄、引、上
        /// </summary>
        public static AgaruHiku StrToAgaruHiku(string moji)
        {
            switch (moji)
            {
                case "寄": return AgaruHiku.Yoru;
                case "引": return AgaruHiku.Hiku;
                case "上": return AgaruHiku.Agaru;
                default: return AgaruHiku.None;
            }
        }

        /// <summary>
        /// 成、不成
        /// </summary>
        public static NariFunari StrToNariFunari(string moji)
        {
            // Only the exact strings count; 不成 is matched whole, not as 成.
            switch (moji)
            {
                case "成": return NariFunari.Nari;
                case "不成": return NariFunari.Funari;
                default: return NariFunari.None;
            }
        }

        /// <summary>
        /// 打
        /// </summary>
        public static DaHyoji StrToDaHyoji(string moji)
        {
            // Only the exact mark counts; an empty string or null gives Invisible.
            return "打" == moji ? DaHyoji.Visible : DaHyoji.Invisible;
        }

        /// <summary>
        /// SFENの段 a～i を 1～9 にします。
        /// </summary>
        public static int AlphabetToInt(string moji)
        {
            // IndexOf is 0-based, so e at index 4 becomes rank 5. A letter that is not found gives
            // -1 + 1 = 0.
            int dan = "abcdefghi".IndexOf(moji) + 1;
            // The length check keeps out an empty string, which IndexOf finds at 0, and longer
            // strings such as bc, which would otherwise pass as ranks 1 and 2.
            return 1 == moji.Length && 0 < dan ? dan : Process.ERROR_DAN;
        }

        /// <summary>
        /// 段 1～9 を SFENの a～i にします。
        /// </summary>
        public static string IntToAlphabet(int dan)
        {
            // Rank 9 takes the character at index 8, which is i. A number outside 1 to 9 is
            // written as its digits, so 10 gives 10.
            return 1 <= dan && dan <= 9 ? "abcdefghi".Substring(dan - 1, 1) : dan.ToString();
        }

        /// <summary>
        /// 打つ駒のSFEN文字
        /// </summary>
        public static string SyuruiToSfenDa(KomaSyurui syurui)
        {
            // Only unpromoted kinds have a drop letter; promoted or unknown kinds give an empty
            // string.
            switch (syurui)
            {
                case KomaSyurui.FU: return "P";
                case KomaSyurui.KYO: return "L";
                case KomaSyurui.KEI: return "N";
                case KomaSyurui.GIN: return "S";
                case KomaSyurui.KIN: return "G";
                case KomaSyurui.HISYA: return "R";
                case KomaSyurui.KAKU: return "B";
                case KomaSyurui.OH: return "K";
                default: return "";
            }
        }

        /// <summary>
        /// 打つ駒のSFEN文字を駒の種類にします。数字なら UNKNOWN。
        /// </summary>
        public static void SfenUttaSyurui(string moji, out KomaSyurui syurui)
        {
            // Matching is case-sensitive, so lowercase letters give UNKNOWN, and
            // SfenSyokihaichiToSyurui uppercases before calling. A digit such as 7, used for hand
            // counts, also gives UNKNOWN.
            switch (moji)
            {
                case "P": syurui = KomaSyurui.FU; break;
                case "L": syurui = KomaSyurui.KYO; break;
                case "N": syurui = KomaSyurui.KEI; break;
                case "S": syurui = KomaSyurui.GIN; break;
                case "G": syurui = KomaSyurui.KIN; break;
                case "R": syurui = KomaSyurui.HISYA; break;
                case "B": syurui = KomaSyurui.KAKU; break;
                case "K": syurui = KomaSyurui.OH; break;
                default: syurui = KomaSyurui.UNKNOWN; break;
            }
        }

        /// <summary>
        /// SFENの盤上の駒の文字（大文字は先手、小文字は後手、+は成駒）を先後と駒の種類にします。
        /// </summary>
        public static void SfenSyokihaichiToSyurui(string moji, out Sengo sengo, out KomaSyurui syurui)
        {
            // A string equal to its uppercase form counts as SENTE, so K is SENTE and +p
            // (uppercased to +P) is GOTE. A string with no cased letters, such as a digit, also
            // counts as SENTE.
            sengo = moji.ToUpperInvariant() == moji ? Sengo.SENTE : Sengo.GOTE;

            // Uppercasing and trimming the leading + leaves the bare letter, so +p becomes P and
            // gives FU.
            Converter.SfenUttaSyurui(moji.ToUpperInvariant().TrimStart('+'), out syurui);
            // The + then promotes the kind, so +p ends as TOKIN. +G and +K stay KIN and OH because
            // SyuruiToNariCase leaves them unchanged.
            if (moji.StartsWith("+"))
            {
                syurui = Converter.SyuruiToNariCase(syurui);
            }
        }
    }
}
