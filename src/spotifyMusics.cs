/*
 * Plain data holder for a link, a title and a thumbnail string, with no preservation attribute.
 */
namespace Snow_Music_Player
{
    public class spotifyMusics
    {
        public string Link { get; set; }

        public string Title { get; set; }
        public string thumbnail { get; set; }

    }
}
