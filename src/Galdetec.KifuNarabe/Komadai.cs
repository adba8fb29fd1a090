namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 駒台。4筋×5段 の置き場所です。
    /// </summary>
    public class Komadai : Shogiban
    {
        /// <summary>
        /// 置き場
        /// </summary>
        public Okiba Okiba { get; private set; }

        /// <summary>
        /// 持ち主の先後
        /// </summary>
        public Sengo Sengo { get; private set; }

        /// <summary>
        /// 駒台
        /// </summary>
        public Komadai(Okiba okiba, int x, int y, Sengo sengo) : base(x, y, 4, 5)
        {
            this.Okiba = okiba;
            this.Sengo = sengo;
        }
    }
}
