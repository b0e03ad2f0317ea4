/*
 * Shows one cocktail's name, ingredients, steps and favorite state, and lets the user toggle the
 * favorite. OnNavigatedTo takes the cocktail id from the query string. The LayoutRoot Loaded
 * handler then uses that id to fetch the cocktail, its ingredients and its steps from DBHelper,
 * calls UpdateStats and binds the lists. Viewing or toggling clears load flags on the App object
 * so other pages rebuild their data. The IsFavorite setter swaps the favorite icon, drawing it
 * from a static cache shared by every instance of this page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Navigation;

using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Cocktail_Genie
{
    public partial class ShowCocktailDetail : PhoneApplicationPage, INotifyPropertyChanged
    {
        // Id of the selected cocktail.
        private string _cocktailId;
        /// <summary>
        /// Kept as the raw query-string text and passed to DBHelper as a string, while stats and
        /// favorites use Cocktail.CocktailId instead.
        /// </summary>
        public string CocktailId
        {
            get
            {
                return _cocktailId;
            }
            set
            {
                // Setting the same id again raises no PropertyChanged.
                if (_cocktailId != value)
                {
                    _cocktailId = value;
                    NotifyPropertyChanged("CocktailId");
                }
            }
        }

        // Selected cocktail.
        private CocktailViewModel _cocktail;
        public CocktailViewModel Cocktail
        {
            get
            {
                return _cocktail;
            }
            set
            {
                if (_cocktail != value)
                {
                    _cocktail = value;
                    NotifyPropertyChanged("Cocktail");
                }
            }
        }

        // Steps of the selected cocktail.
        private IList<StepViewModel> _steps;
        public IList<StepViewModel> Steps
        {
            get
            {
                return _steps;
            }
            set
            {
                if (_steps != value)
                {
                    _steps = value;
                    NotifyPropertyChanged("Steps");
                }
            }
        }

        // Cocktail Ingredients of the selected cocktail.
        private IList<CocktailIngredients> _cocktailIngredients;
        public IList<CocktailIngredients> CocktailIngredients
        {
            get
            {
                return _cocktailIngredients;
            }
            set
            {
                if (_cocktailIngredients != value)
                {
                    _cocktailIngredients = value;
                    NotifyPropertyChanged("CocktailIngredients");
                }
            }
        }


        // Cache of the favorite icons.
        private static Dictionary<string, BitmapImage> imageCache
                = new Dictionary<string, BitmapImage>();

        bool _isFavorite;
        public bool IsFavorite
        {
            get
            {
                return _isFavorite;
            }
            set
            {
                // The icon only changes when the value changes, or when no icon is set yet.
                if (_isFavorite != value || imageIsFavorite.Source == null)
                {
                    _isFavorite = value;
                    NotifyPropertyChanged("IsFavorite");
                    
                    BitmapImage bi = null;
                    string path = "";

                    if (_isFavorite)
                    {
                        // The two paths below are the only keys this setter puts in imageCache.
                        path = "/Cocktail_Genie;component/Images/favorite-icon.png";
                    }
                    else
                    {
                        path = "/Cocktail_Genie;component/Images/favorite-icon-gray.png";
                    }

                    // Because the cache is static, each icon's BitmapImage is created once and
                    // reused by later instances of this page.
                    if (!imageCache.TryGetValue(path, out bi))
                    {
                        Uri uri = new Uri(path, UriKind.Relative);
                        bi = new BitmapImage(uri);
                        imageCache.Add(path, bi);
                    }

                    imageIsFavorite.Source = bi;
                }
            }
        }


        // Constructor
        public ShowCocktailDetail()
        {
            InitializeComponent();
        }


        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The id is applied only when the key is present and differs from the current value,
            // so returning to the same instance with the same id keeps its state; the title shows
            // Loading until the Loaded handler replaces it.
            if (NavigationContext.QueryString.ContainsKey("id") &&
                _cocktailId != NavigationContext.QueryString["id"])
            {
                CocktailId = NavigationContext.QueryString["id"];
                PageTitle.Text = "Loading...";
            }
        }
      
        
        // Implement INotifyPropertyChanged interface
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // Relies on CocktailId having been set in OnNavigatedTo; the three queries use the
            // string id, while the later calls use the id taken from the fetched cocktail.
            Cocktail = DBHelper.GetCocktail(CocktailId);
            CocktailIngredients = DBHelper.GetCocktailIngredients(CocktailId);
            Steps = DBHelper.GetSteps(CocktailId);
            // Runs on every Loaded of the page, so UpdateStats is called each time this handler
            // fires.
            DBHelper.UpdateStats(Cocktail.CocktailId, Cocktail.CocktailName);

            // Let Frequent and Recent know that they will need to reset
            App app = App.Current as App;
            app.IsFrequentDataLoaded = false;
            app.IsRecentDataLoaded = false;

            // The size is fixed before IsFavorite assigns the icon source.
            imageIsFavorite.Height = 80;
            imageIsFavorite.Width = 80;
            // Example: on first load with status false, _isFavorite already equals false, but
            // imageIsFavorite.Source is still null, so the setter still runs and assigns the gray
            // icon.
            IsFavorite = DBHelper.GetFavoriteStatus(Cocktail.CocktailId);
            
            PageTitle.Text = Cocktail.CocktailName;
            
            textBlockIngredientsLabel.Text = "Ingredients";
            listBoxShowIngredients.ItemsSource = CocktailIngredients;

            textBlockStepsLabel.Text = "Steps";
            listBoxShowSteps.ItemsSource = Steps;
        }

        private void imageIsFavorite_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The value returned by ToggleFavorite becomes the new state, so the icon follows what
            // DBHelper reports rather than being flipped locally.
            IsFavorite = DBHelper.ToggleFavorite(Cocktail.CocktailId);

            // Let other pages know that data has changed.
            App app = App.Current as App;
            app.IsFavoriteDataLoaded = false;
        }

    }

}
