/*
 * Four values numbered 0 to 3; default(MigiHidari) is Migi, not None.
 */
namespace Galdetec.KifuNarabe
{
    public enum MigiHidari
    {
        Migi,
        Hidari,
        Sugu,
        None
    }
}
