namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 指定。
    /// </summary>
    public enum Sasikata
    {
        /// <summary>
        /// マウスによる指定。
        /// </summary>
        MouseSasi,
        /// <summary>
        /// 棋譜の読込。
        /// </summary>
        KifuYomikomi,
        /// <summary>
        /// 記録係。
        /// </summary>
        KirokuKakari,
    }
}
