/*
 * Declares an internal class with no members in the services namespace.
 */
namespace Snow_Music_Player.Services
{
    class ServicesPlaceholder
    {
    }
}
