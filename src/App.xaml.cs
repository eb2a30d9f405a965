using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Snow_Music_Player
{
	public partial class App : Application
	{
		public App ()
		{
			InitializeComponent();

            // The side menu is a MainPage titled "Search Songs"; the detail wraps searchPage1 in a
            // NavigationPage so it can push pages.
            MainPage = new MasterDetailPage
            {
                Master = new MainPage
                {
                    Title = "Search Songs"
                },
                Detail = new NavigationPage(new searchPage1())
            };
		}

		protected override void OnStart ()
		{
			// Handle when your app starts
		}

		protected override void OnSleep ()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume ()
		{
			// Handle when your app resumes
		}
	}
}
