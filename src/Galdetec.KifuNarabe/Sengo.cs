/*
 * Three values numbered 0 to 2; default(Sengo) is SENTE, with NO_USE_ARG last.
 */
namespace Galdetec.KifuNarabe
{
    public enum Sengo
    {
        SENTE,
        GOTE,
        NO_USE_ARG
    }
}
