/*
 * Two values numbered 0 and 1; an unset DaHyoji field reads as Visible.
 */
namespace Galdetec.KifuNarabe
{
    public enum DaHyoji
    {
        Visible,
        Invisible
    }
}
