using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Cocktail_Genie
{
    public class App : Application
    {
        private static MainViewModel viewModel = null;

        /// <summary>
        /// The main menu's view model, made on first use.
        /// </summary>
        public static MainViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                    viewModel = new MainViewModel();

                return viewModel;
            }
        }

        /// <summary>
        /// The shared read context that DBHelper's lookups use.
        /// </summary>
        public static CocktailDataContext CocktailDataContext { get; private set; }

        // Cleared when the lists on the main page must be read again.
        public bool IsFavoriteDataLoaded { get; set; }
        public bool IsFrequentDataLoaded { get; set; }
        public bool IsRecentDataLoaded { get; set; }

        public PhoneApplicationFrame RootFrame { get; private set; }

        // Constructor
        public App()
        {
            DBHelper.CreateDatabase();
            DBHelper.CreateIsoStoreDatabase();
            CocktailDataContext = new CocktailDataContext(CocktailDataContext.DBConnectionString);

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }

        // Opens the store's review page of this app
        public static void LaunchReview()
        {
            MarketplaceReviewTask review = new MarketplaceReviewTask();
            review.Show();
        }

        // Opens a new mail
        public static void SendEmail(string to, string subject, string body)
        {
            EmailComposeTask email = new EmailComposeTask();
            email.To = to;
            email.Subject = subject;
            email.Body = body;
            email.Show();
        }
    }
}
