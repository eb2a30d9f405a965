/*
 * Plain data holder for a link, a title, a publisher and a thumbnail string, with no linker
 * preservation attribute.
 */
namespace Snow_Music_Player
{
    public class MyPlayer
    {

        public string Link { get; set; }
        public string Title1 { get; set; }
        public string publishedBy { get; set; }

        public string thumbnail11 { get; set; }


    }
}
