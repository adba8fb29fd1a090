using System;
using System.Text.RegularExpressions;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// Translate text into Kifu. 
    /// Japanese system of recording a chess game.
    /// </summary>
    public abstract class Notation1Importer
    {
        /// <summary>
        /// Parses at most one move from text and returns true only when one was found.
        /// </summary>
        public static bool TranslateTextToKifu(string text, out string restText, out Kifu kifuForAppend, Kifu baseKifu, KomaCollection komas, GameState gameState)
        {
            bool ret = false;
            restText = text;
            // Without a match, kifuForAppend stays empty, ret stays false and restText is the
            // trimmed input.
            kifuForAppend = new Kifu();
            // Pattern to match description line such as "7六歩(77)".
            //
            //    Group 1: Sengo
            //    Group 2: Suji
            //    Group 3: Dan
            //    Group 4: Same square
            //    Group 5: Koma type
            //    Group 6: Moving direction
            //    Group 7: vertical direction
            //    Group 8: No promotion flag
            //    Group 9: Da(to be appeared on the board)
            Regex reg = new Regex(@"([▲△]?)(?:([123456789１２３４５６７８９])([123456789１２３４５６７８９一二三四五六七八九]))?(同)?[\s　]*(歩|香|桂|銀|金|飛|角|王|玉|と|成香|成桂|成銀|竜|龍|馬)(右|左|直)?(寄|引|上)?(成|不成)?(打?)", RegexOptions.Singleline);
            MatchCollection mc = reg.Matches(text);
            KomaSyurui srcSyurui;
            MasuBango process;
            foreach (Match m in mc)
            {
                if (0 >= m.Groups.Count)
                {
                    break;
                }
                ret = true;
                // Cut out just the matched span and keep what surrounds it, e.g. "A7六歩B" leaves
                // "AB".
                restText = text.Substring(0, m.Index) + text.Substring(m.Index + m.Length, text.Length - (m.Index + m.Length));
                Translator_TextToProcess.TranslateTextToProcess(
                     m.Groups[1].Value
                    ,m.Groups[2].Value
                    ,m.Groups[3].Value
                    ,m.Groups[4].Value
                    ,m.Groups[5].Value
                    ,m.Groups[6].Value
                    ,m.Groups[7].Value
                    ,m.Groups[8].Value
                    ,m.Groups[9].Value
                    ,out srcSyurui
                    ,out process
                    ,komas
                    ,baseKifu
                    ,gameState
                );
                MasuBango bangouOfFound;
                kifuForAppend.AddAndRefresh(process, out bangouOfFound);
                // Only the first match is translated; later moves stay in restText so a caller can
                // feed them back in one at a time.
                break;
            }
            restText = restText.Trim();
            return ret;
        }
    }
}
