/*
 * Drives the main page, which shows a menu list from App.ViewModel and favorite, frequent and
 * recent cocktail lists held by this page. The constructor clears three App flags. The next
 * LayoutUpdated sees each cleared flag, starts a BackgroundWorker that runs a DBHelper query into
 * a static property, and sets the flag so later layout passes start nothing. Each worker's
 * completion copies its static result into the matching instance property, whose PropertyChanged
 * reaches bindings on the page. Taps on any list navigate to a page or to a cocktail's detail
 * view.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Cocktail_Genie
{
    public partial class MainPage : PhoneApplicationPage, INotifyPropertyChanged
    {
        private IList<StatViewModel> _cocktailFavoriteItems;
        public IList<StatViewModel> CocktailFavoriteItems
        {
            get
            {
                return _cocktailFavoriteItems;
            }
            set
            {
                // This compares references, so assigning the same list instance again raises
                // nothing even if its contents have changed.
                if (_cocktailFavoriteItems != value)
                {
                    _cocktailFavoriteItems = value;
                    NotifyPropertyChanged("CocktailFavoriteItems");
                }
            }
        }

        private IList<StatViewModel> _cocktailFrequentItems;
        public IList<StatViewModel> CocktailFrequentItems
        {
            get
            {
                return _cocktailFrequentItems;
            }
            set
            {
                if (_cocktailFrequentItems != value)
                {
                    _cocktailFrequentItems = value;
                    NotifyPropertyChanged("CocktailFrequentItems");
                }
            }
        }

        private IList<StatViewModel> _cocktailRecentItems;
        public IList<StatViewModel> CocktailRecentItems
        {
            get
            {
                return _cocktailRecentItems;
            }
            set
            {
                if (_cocktailRecentItems != value)
                {
                    _cocktailRecentItems = value;
                    NotifyPropertyChanged("CocktailRecentItems");
                }
            }
        }


        /// <summary>
        /// App.ViewModel, whose Items are the main menu's entries; the Loaded handler fills them.
        /// </summary>
        private MainViewModel vm;

        public MainPage()
        {
            InitializeComponent();
            vm = App.ViewModel;
            // The menu list is fed straight from vm.Items rather than through the DataContext, and
            // its entries come from LoadData, which MainPage_Loaded starts.
            listBoxMainCocktails.ItemsSource = vm.Items;

            // Makes the page itself the data context, so bindings on the page resolve against its
            // list properties and their PropertyChanged events.
            this.DataContext = this;

            this.Loaded += new RoutedEventHandler(MainPage_Loaded);

            // Force reload of favorite cocktails
            (Application.Current as App).IsFavoriteDataLoaded = false;

            // Force reload of frequent cocktails
            (Application.Current as App).IsFrequentDataLoaded = false;

            // Force reload of recent cocktails
            (Application.Current as App).IsRecentDataLoaded = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Load data for the ViewModel Items
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadData is skipped when App.ViewModel already reports IsDataLoaded. The three
            // cocktail lists, by contrast, are queried again for every new MainPage.
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
        }

        void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxMainCocktails.SelectedIndex != -1)
            {
                // Entries are dispatched by LinkURI: a "/" path navigates, "random" and "rate" are
                // keywords, and other values do nothing.
                ItemViewModel item = listBoxMainCocktails.SelectedItem as ItemViewModel;
                if (item.LinkURI.StartsWith("/"))
                {
                    NavigationService.Navigate(new Uri(item.LinkURI, UriKind.Relative));
                }
                else if (item.LinkURI.Equals("random"))
                {
                    // The random pick is a cocktail id from DBHelper, appended as the detail
                    // page's id query value.
                    NavigationService.Navigate(new Uri("/ShowCocktailDetail.xaml?id=" + DBHelper.GetRandomCocktail(), UriKind.RelativeOrAbsolute));
                }
                else if (item.LinkURI.Equals("rate"))
                {
                    App.LaunchReview();
                }
            }
            // Resetting to -1 lets the same entry be chosen again; the event raised by this reset
            // fails the -1 check.
            listBoxMainCocktails.SelectedIndex = -1;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            
        }


        /// <summary>
        /// These static slots hand results between threads. DoWork stores the query result here on
        /// the worker thread, and the completion handler copies it into the instance property on
        /// the thread that started the worker.
        /// </summary>
        public static IList<StatViewModel> CocktailFavoriteItemsAsync { get; set; }
        public static IList<StatViewModel> CocktailFrequentItemsAsync { get; set; }
        public static IList<StatViewModel> CocktailRecentItemsAsync { get; set; }

        private System.ComponentModel.BackgroundWorker bwFavorite = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Attaches the DoWork and completion handlers, then polls IsBusy up to 10 times at 10 ms
        /// each, about 100 ms at most, before starting. If the worker is still busy, RunWorkerAsync
        /// throws InvalidOperationException, which is caught, so this request is dropped and the
        /// earlier run's result stands.
        /// </summary>
        private void GetFavoriteCocktailsAsync()
        {
            bwFavorite.WorkerReportsProgress = false;
            bwFavorite.WorkerSupportsCancellation = false;
            bwFavorite.DoWork += new System.ComponentModel.DoWorkEventHandler(bwFavorite_DoWork);
            bwFavorite.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bwFavorite_RunWorkerCompleted);
            try
            {
                for (int i = 0; ((i < 10) && (bwFavorite.IsBusy)); i++)
                {
                    System.Threading.Thread.Sleep(10);
                }
                bwFavorite.RunWorkerAsync();
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        private System.ComponentModel.BackgroundWorker bwFrequent = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// This follows the same pattern as GetFavoriteCocktailsAsync, applied to the frequent
        /// list.
        /// </summary>
        private void GetFrequentCocktailsAsync()
        {
            bwFrequent.WorkerReportsProgress = false;
            bwFrequent.WorkerSupportsCancellation = false;
            bwFrequent.DoWork += new System.ComponentModel.DoWorkEventHandler(bwFrequent_DoWork);
            bwFrequent.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bwFrequent_RunWorkerCompleted);
            try
            {
                for (int i = 0; ((i < 10) && (bwFrequent.IsBusy)); i++)
                {
                    System.Threading.Thread.Sleep(10);
                }
                bwFrequent.RunWorkerAsync();
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        private System.ComponentModel.BackgroundWorker bwRecent = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// This follows the same pattern, applied to the recent list.
        /// </summary>
        private void GetRecentCocktailsAsync()
        {
            bwRecent.WorkerReportsProgress = false;
            bwRecent.WorkerSupportsCancellation = false;
            bwRecent.DoWork += new System.ComponentModel.DoWorkEventHandler(bwRecent_DoWork);
            bwRecent.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bwRecent_RunWorkerCompleted);
            try
            {
                for (int i = 0; ((i < 10) && (bwRecent.IsBusy)); i++)
                {
                    System.Threading.Thread.Sleep(10);
                }
                bwRecent.RunWorkerAsync();
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Runs on a worker thread, so it only stores the DBHelper result and touches no control or
        /// bound property.
        /// </summary>
        private void bwFavorite_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            CocktailFavoriteItemsAsync = DBHelper.GetFavoriteCocktails();
        }

        private void bwFrequent_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            CocktailFrequentItemsAsync = DBHelper.GetFrequentCocktails();
        }

        private void bwRecent_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            CocktailRecentItemsAsync = DBHelper.GetRecentCocktails();
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that called RunWorkerAsync, here the UI
        /// thread inside LayoutUpdated, so the assignment may notify bindings. If DoWork threw, the
        /// static slot still holds its earlier value, and that value is what gets assigned.
        /// </summary>
        private void bwFavorite_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // also update Cocktail Favorites in Main menu
            CocktailFavoriteItems = CocktailFavoriteItemsAsync;
        }

        private void bwFrequent_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // also update Cocktail Frequent in Main menu
            CocktailFrequentItems = CocktailFrequentItemsAsync;
        }

        private void bwRecent_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // also update Cocktail Recent in Main menu
            CocktailRecentItems = CocktailRecentItemsAsync;
        }

        /// <summary>
        /// Favorite, frequent and recent rows each open the detail page for the row's CocktailId,
        /// and clearing the selection afterwards lets the same row be tapped again.
        /// </summary>
        void listBoxMainFavorites_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxMainFavorites.SelectedIndex != -1)
            {
                StatViewModel item = listBoxMainFavorites.SelectedItem as StatViewModel;
                NavigationService.Navigate(new Uri("/ShowCocktailDetail.xaml?id=" + item.CocktailId, UriKind.RelativeOrAbsolute));
            }
            listBoxMainFavorites.SelectedIndex = -1;
        }

        void listBoxMainFrequent_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxMainFrequent.SelectedIndex != -1)
            {
                StatViewModel item = listBoxMainFrequent.SelectedItem as StatViewModel;
                NavigationService.Navigate(new Uri("/ShowCocktailDetail.xaml?id=" + item.CocktailId, UriKind.RelativeOrAbsolute));
            }
            listBoxMainFrequent.SelectedIndex = -1;
        }

        void listBoxMainRecent_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxMainRecent.SelectedIndex != -1)
            {
                StatViewModel item = listBoxMainRecent.SelectedItem as StatViewModel;
                NavigationService.Navigate(new Uri("/ShowCocktailDetail.xaml?id=" + item.CocktailId, UriKind.RelativeOrAbsolute));
            }
            listBoxMainRecent.SelectedIndex = -1;
        }

        /// <summary>
        /// LayoutUpdated fires on every layout pass, so each flag is set right after its worker
        /// starts to stop later passes from starting it again. The flags live on App and stay set
        /// until a new MainPage clears them in its constructor.
        /// </summary>
        private void PhoneApplicationPage_LayoutUpdated(object sender, EventArgs e)
        {
            // Load favorite cocktails
            if (!(Application.Current as App).IsFavoriteDataLoaded)
            {
                GetFavoriteCocktailsAsync();
                (Application.Current as App).IsFavoriteDataLoaded = true;
            }
            
            // Load frequent cocktails
            if (!(Application.Current as App).IsFrequentDataLoaded)
            {
                GetFrequentCocktailsAsync();
                (Application.Current as App).IsFrequentDataLoaded = true;
            }

            // Load recent cocktails
            if (!(Application.Current as App).IsRecentDataLoaded)
            {
                GetRecentCocktailsAsync();
                (Application.Current as App).IsRecentDataLoaded = true;
            }
        }
    }
}
