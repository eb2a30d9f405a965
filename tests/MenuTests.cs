/*
 * Opens each side menu entry in turn and checks that the matching page type appears in the detail
 * area and that choosing an entry closes the menu, starting from the search page shown at launch.
 */
using Snow_Music_Player;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void EachMenuEntryOpensItsPageAndClosesTheMenu()
        {
            var app = Phone.Start();
            var root = (MasterDetailPage)app.MainPage;
            Assert.IsType<searchPage1>(((NavigationPage)root.Detail).CurrentPage);

            Assert.IsType<searchPage1>(Phone.Open(app, "Search Songs"));
            Assert.False(root.IsPresented);
            Assert.IsType<downloads>(Phone.Open(app, "Downloads"));
            Assert.IsType<library>(Phone.Open(app, "Library Songs"));
            Assert.IsType<playlist>(Phone.Open(app, "Playlist"));
            Assert.False(root.IsPresented);
        }
    }
}
