/*
 * Checks the Converter lookups used when reading and writing a kifu: numerals in three forms, SFEN
 * rank letters, move marks, alternative piece names, the promotion mapping and SFEN piece letters,
 * including the neutral or error values for empty and unknown input.
 */
using Galdetec.KifuNarabe;
using Xunit;

namespace KifuNarabe.Tests
{
    /// <summary>
    /// 棋譜を読むときの変換
    /// </summary>
    public class ConverterTests
    {
        [Fact]
        public void Numerals_HalfWidthFullWidthAndKanji()
        {
            Assert.Equal(7, Converter.SujiToInt("7"));
            Assert.Equal(7, Converter.SujiToInt("７"));
            Assert.Equal(6, Converter.SujiToInt("六"));
            // An empty string is not a numeral and gives ERROR_SUJI.
            Assert.Equal(Process.ERROR_SUJI, Converter.SujiToInt(""));
            // e is at index 4 in abcdefghi, so it is rank 5; rank 9 maps back to i.
            Assert.Equal(5, Converter.AlphabetToInt("e"));
            Assert.Equal("i", Converter.IntToAlphabet(9));
        }

        [Fact]
        public void MoveMarks_NariFunariDaAndPieceNames()
        {
            Assert.Equal(NariFunari.Nari, Converter.StrToNariFunari("成"));
            Assert.Equal(NariFunari.Funari, Converter.StrToNariFunari("不成"));
            // A missing mark gives None rather than an error, and no 打 means Invisible.
            Assert.Equal(NariFunari.None, Converter.StrToNariFunari(""));
            Assert.Equal(DaHyoji.Visible, Converter.StrToDaHyoji("打"));
            Assert.Equal(DaHyoji.Invisible, Converter.StrToDaHyoji(""));
            // The alternative characters 龍 and 王 read as RYU and OH.
            Assert.Equal(KomaSyurui.RYU, Converter.MojiToSyurui("龍"));
            Assert.Equal(KomaSyurui.OH, Converter.MojiToSyurui("王"));
            Assert.Equal(KomaSyurui.NARIGIN, Converter.MojiToSyurui("成銀"));
            // The promoted silver is written 成銀 in a move text but labelled 全 on the board.
            Assert.Equal("成銀", Converter.SyuruiToFugo(KomaSyurui.NARIGIN));
            Assert.Equal("全", Converter.SyuruiToLabel(KomaSyurui.NARIGIN));
            // Gold cannot promote, and a promoted bishop unpromotes to a bishop.
            Assert.Equal(KomaSyurui.KIN, Converter.SyuruiToNariCase(KomaSyurui.KIN));
            Assert.Equal(KomaSyurui.KAKU, Converter.SyuruiToFunariCase(KomaSyurui.UMA));
        }

        [Fact]
        public void SfenLetters()
        {
            Sengo sengo;
            KomaSyurui syurui;
            // Lowercase means Gote, and the leading + promotes p (FU) to TOKIN.
            Converter.SfenSyokihaichiToSyurui("+p", out sengo, out syurui);
            Assert.Equal(Sengo.GOTE, sengo);
            Assert.Equal(KomaSyurui.TOKIN, syurui);
            Converter.SfenSyokihaichiToSyurui("K", out sengo, out syurui);
            Assert.Equal(Sengo.SENTE, sengo);
            Assert.Equal(KomaSyurui.OH, syurui);

            Converter.SfenUttaSyurui("B", out syurui);
            Assert.Equal(KomaSyurui.KAKU, syurui);
            // A digit, as used for counts in SFEN hands, is not a piece.
            Converter.SfenUttaSyurui("7", out syurui);
            Assert.Equal(KomaSyurui.UNKNOWN, syurui);
            Assert.Equal("N", Converter.SyuruiToSfenDa(KomaSyurui.KEI));
        }
    }
}
