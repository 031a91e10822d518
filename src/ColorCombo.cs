/*
 * Declares an internal class ColorCombo that has no members.
 */
namespace UlsGump
{
    class ColorCombo
    {
    }
}
