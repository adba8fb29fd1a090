/*
 * Eighteen values numbered 0 to 17 in declaration order; default(KomaSyurui) is FU, and inserting
 * a member renumbers every member after it.
 */
namespace Galdetec.KifuNarabe
{
    public enum KomaSyurui
    {
        FU,
        KYO,
        KEI,
        GIN,
        KIN,
        HISYA,
        KAKU,
        OH,
        TOKIN,
        NARIKYO,
        NARIKEI,
        NARIGIN,
        RYU,
        UMA,
        MISETTEI_CUR,
        MISETTEI_PRI,
        KOMADAI_NI_NAKATTA,
        UNKNOWN
    }
}
