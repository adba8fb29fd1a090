/*
 * Swaps sente and gote so that turns alternate; this one static helper is the class's only member.
 */
namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 対局の状態に関するアクションです。
    /// </summary>
    public abstract class Actions_GameState
    {
        /// <summary>
        /// 先後を入れ替えます。
        /// </summary>
        static public Sengo AlternateSengo(Sengo sengo)
        {
            switch (sengo)
            {
                case Sengo.SENTE: return Sengo.GOTE;
                case Sengo.GOTE: return Sengo.SENTE;
                // Any other value, such as NO_USE_ARG, comes back unchanged rather than being
                // mapped to a side.
                default: return sengo;
            }
        }
    }
}
