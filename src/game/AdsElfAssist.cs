/*
 * Declares an empty class with no fields or methods.
 */
namespace com.alrivex.battlecat.game
{
    public class AdsElfAssist
    {
    }

}
