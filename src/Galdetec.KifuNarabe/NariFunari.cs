/*
 * Three values numbered 0 to 2; default(NariFunari) is Nari, not None.
 */
namespace Galdetec.KifuNarabe
{
    public enum NariFunari
    {
        Nari,
        Funari,
        None
    }
}
