/*
 * Declares data classes that are all kept through linker trimming: a video entry, an id pair of
 * kind and video id, page totals as integers, and three classes that each hold one url string.
 * MyVideo stores views, duration and time as strings.
 */
using System;
using Xamarin.Forms.Internals;

namespace Snow_Music_Player
{
    /// <summary>
    /// Preserve with AllMembers keeps every member of the class, so members reached only through
    /// reflection are not removed by the Xamarin linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MyVideo
    {

        public string Views { get; set; }
        public string Publisher { get; set; }
        public string Duration { get; set; }
        public string Time { get; set; }
        public string PlaylistId { get; set; }
        public string VideoId { get; set; }
        public string Thumbnail { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Type is the only numeric member of the video entry.
        /// </summary>
        public int Type { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class Id
    {
        public string kind { get; set; }
        public string videoId { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class PageInfo
    {
        public int totalResults { get; set; }
        public int resultsPerPage { get; set; }
    }
    /// <summary>
    /// Default, Medium and High have the same single url shape but are separate types.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Default
    {
        public string url { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class Medium
    {
        public string url { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class High
    {
        public string url { get; set; }
    }
}
