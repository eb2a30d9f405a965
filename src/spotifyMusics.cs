namespace Snow_Music_Player
{
    /// <summary>
    /// Each string stays null until assigned, and values are stored without any checks.
    /// </summary>
    public class spotifyMusics
    {
        public string Link112 { get; set; }

        public string Title112 { get; set; }
        public string createD2 { get; set; }

    }
}
