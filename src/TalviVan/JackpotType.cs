/*
 * Jackpot tiers stored as sbyte; NONE is -1, so MINI through BIG take the implicit values 0 to 5.
 */
namespace TalviVan
{

    public enum JackpotType : sbyte
    {
        NONE = -1,
        MINI,
        MINOR,
        MAJOR,
        GRAND,
        SUPER,
        BIG
    }

}
