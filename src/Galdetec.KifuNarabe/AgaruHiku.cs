/*
 * Four values numbered 0 to 3; default(AgaruHiku) is Yoru, not None.
 */
namespace Galdetec.KifuNarabe
{
    public enum AgaruHiku
    {
        Yoru,
        Hiku,
        Agaru,
        None
    }
}
