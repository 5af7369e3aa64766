using Parse;

namespace GallaRel
{
    /// <summary>A row of game-wide settings kept in Parse.</summary>
    [ParseClassName("GlobalSettings")]
    public class GlobalSettings : ParseObject
    {
    }
}
