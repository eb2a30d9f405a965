namespace Snow_Music_Player
{
    /// <summary>
    /// One song on the device: Title is shown in the list and path is passed to the player.
    /// </summary>
    public class downloadedsongs
    {
        public string Title { get; set; }
        public string path { get; set; }
    }
}
