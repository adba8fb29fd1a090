/*
 * Holds a game record made of a start position string, the moves played as Process objects, and a
 * Kyokumen. A new record starts from "startpos". Clone copies the start string and the move list
 * into a record built with new, so that record gets its own fresh Kyokumen.
 */
using System.Collections.Generic;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 棋譜
    /// </summary>
    public class Kifu
    {
        /// <summary>
        /// This is either the literal "startpos" or an SFEN position, and SetStartpos stores it
        /// without checking.
        /// </summary>
        private string startpos;

        /// <summary>
        /// 局面（盤上、駒台、駒袋の駒たち）
        /// </summary>
        public Kyokumen Kyokumen { get; private set; }

        /// <summary>
        /// 指した手
        /// </summary>
        public List<Process> ProcessList { get; private set; }

        /// <summary>
        /// 開始局面（"startpos"、またはSFENの局面）
        /// </summary>
        public string Startpos
        {
            get { return this.startpos; }
        }

        /// <summary>
        /// 棋譜
        /// </summary>
        public Kifu()
        {
            this.Kyokumen = new Kyokumen();
            this.ProcessList = new List<Process>();
            this.SetStartpos();
        }

        /// <summary>
        /// 開始局面を平手の初期配置にします。
        /// </summary>
        public void SetStartpos()
        {
            this.SetStartpos("startpos");
        }

        /// <summary>
        /// 開始局面を設定します。
        /// </summary>
        public void SetStartpos(string startpos)
        {
            this.startpos = startpos;
        }

        /// <summary>
        /// 指した手を空にします。
        /// </summary>
        public void Clear()
        {
            // Only the moves are removed; the start position and Kyokumen are left as they are.
            this.ProcessList.Clear();
        }

        /// <summary>
        /// 開始局面と指した手を写した棋譜を返します。
        /// </summary>
        public Kifu Clone()
        {
            Kifu result = new Kifu();
            result.SetStartpos(this.Startpos);
            // AddRange copies references, so both records share the same Process objects, and a
            // change to one move shows in both.
            result.ProcessList.AddRange(this.ProcessList);
            return result;
        }
    }
}
