/*
 * Plain data holder for one song, with text fields, thumbnail bytes and file paths, and no logic
 * or validation.
 */
namespace Snow_Music_Player
{
    public class LibrarySongs
    {
        public string Id { get; set; }
        public string AlbumId { get; set; }
        public string Title { get; set; }
        public string Artist { get; set; }
        public byte[] thumbnail { get; set; }
        public string path { get; set; }
        public string artPath { get; set; }
        public string Duration { get; set; }
      
    }
}
