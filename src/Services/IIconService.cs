/*
 * Contract with a single method that takes an icon URL and a title.
 */
namespace Snow_Music_Player.Services
{
    public interface IIconService
    {
        void setIcon(string iconUrl, string title);

    }
}
