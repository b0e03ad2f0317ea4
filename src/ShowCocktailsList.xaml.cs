/*
 * Shows a list of cocktails chosen by a filter and opens the detail page for the one tapped.
 * OnNavigatedTo reads optional title and filter values from the query string. The list's Loaded
 * handler passes Filter to DBHelper.GetCocktailsList, and SelectionChanged navigates to
 * ShowCocktailDetail with the chosen id.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.ComponentModel;

namespace Cocktail_Genie
{
    public partial class ShowCocktailsList : PhoneApplicationPage, INotifyPropertyChanged
    {
        // Name of the page title.
        private string _pageTitle;
        public string CustomPageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                if (_pageTitle != value)
                {
                    _pageTitle = value;
                    NotifyPropertyChanged("CustomPageTitle");
                }
            }
        }

        // Filter applied to the cocktail list.
        private string _filter;
        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                if (_filter != value)
                {
                    _filter = value;
                    NotifyPropertyChanged("Filter");
                }
            }
        }

        // Constructor
        public ShowCocktailsList()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (NavigationContext.QueryString.ContainsKey("title"))
            {
                // Without a title key, PageTitle keeps whatever text it already shows.
                CustomPageTitle = NavigationContext.QueryString["title"];
                PageTitle.Text = CustomPageTitle;
            }
            if (NavigationContext.QueryString.ContainsKey("filter"))
            {
                // Without a filter key, Filter keeps its previous value, which is null on a new
                // page instance, and the Loaded handler passes that value on unchanged.
                Filter = NavigationContext.QueryString["filter"];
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


        // Load the filtered cocktails into the list
        private void listBoxShowCocktails_Loaded(object sender, RoutedEventArgs e)
        {
            listBoxShowCocktails.ItemsSource = DBHelper.GetCocktailsList(Filter);
        }

        private void listBoxShowCocktails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxShowCocktails.SelectedIndex != -1)
            {
                CocktailListItem selectedItem = listBoxShowCocktails.SelectedItem as CocktailListItem;

                // Example: a selected item with CocktailId 7 gives /ShowCocktailDetail.xaml?id=7,
                // and the detail page reads that id key in OnNavigatedTo.
                Uri detailPage = new Uri("/ShowCocktailDetail.xaml?id=" + selectedItem.CocktailId, UriKind.Relative);

                this.NavigationService.Navigate(detailPage);
            }
            // Resetting to -1 lets the same item be tapped again; the SelectionChanged raised by
            // this reset sees -1 and skips navigation.
            listBoxShowCocktails.SelectedIndex = -1;
        }

    }
}
