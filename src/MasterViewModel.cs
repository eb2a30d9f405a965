/*
 * Supplies the menu command that hides the master menu and pushes the page chosen by a string key
 * onto the detail navigation stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using Snow_Music_Player;
namespace Snow_Music_Player
{
    public class MasterViewModel
    {
        public ICommand NavigationCommand
        {
            get
            {
                // Each get creates a new command; it expects the main page to be a master-detail
                // page with a navigation page as its detail.
                return new Command((value) =>
                {
                    var masterDetailPage = Application.Current.MainPage as MasterDetailPage;
                    NavigationPage detailPage = masterDetailPage.Detail as NavigationPage;
                    masterDetailPage.IsPresented = false;
                    // Keys "1" to "4" pick the page; any other value just hides the menu.
                    switch (value)
                    {
                        case "1":
                            detailPage.PushAsync(new searchPage1());
                            break;
                        case "2":
                            detailPage.PushAsync(new downloads());
                            break;
                        case "3":
                            detailPage.PushAsync(new library());
                            break;
                        case "4":
                            detailPage.PushAsync(new playlist());
                            break;
                    }
                });
            }
        }
    }
}
