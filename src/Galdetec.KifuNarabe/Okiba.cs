/*
 * Six values numbered 0 to 5; default(Okiba) is SHOGIBAN, not ERROR.
 */
namespace Galdetec.KifuNarabe
{
    public enum Okiba
    {
        SHOGIBAN,
        SENTE_KOMADAI,
        GOTE_KOMADAI,
        KOMABUKURO,
        NO_USE,
        ERROR
    }
}
