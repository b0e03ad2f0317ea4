/*
 * Shows one category list, chosen by the "filter" query value, and opens a cocktail list for the
 * tapped row. OnNavigatedTo copies the "title" and "filter" query values into properties. When the
 * list box loads, Filter picks which DBHelper query fills it. A tap builds a ShowCocktailsList URI
 * whose filter is tag_ or ing_ plus the row's TagId.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Cocktail_Genie
{
    public partial class CategoryList : PhoneApplicationPage, INotifyPropertyChanged
    {
        private string _pageTitle;
        public string CustomPageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                // Strings compare by value here, so only a different title raises PropertyChanged
                // and re-assigning an equal string does nothing.
                if (_pageTitle != value)
                {
                    _pageTitle = value;
                    NotifyPropertyChanged("CustomPageTitle");
                }
            }
        }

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

        public CategoryList()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (NavigationContext.QueryString.ContainsKey("title"))
            {
                CustomPageTitle = NavigationContext.QueryString["title"];
                PageTitle.Text = CustomPageTitle;
            }

            if (NavigationContext.QueryString.ContainsKey("filter"))
            {
                Filter = NavigationContext.QueryString["filter"];
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify the data context that a data property has changed
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        void listBoxCategoryList_Loaded(object sender, RoutedEventArgs e)
        {
            // Listen on which item we use
            switch (Filter)
            {
                // Base, glass and IBA lists all come from tag rows, picked by their name prefix. A
                // null or unknown Filter matches no case and leaves ItemsSource unset.
                case "base":
                    listBoxCategoryList.ItemsSource = DBHelper.GetTags("Base: ");
                    break;
                case "glass":
                    listBoxCategoryList.ItemsSource = DBHelper.GetTags("Glass: ");
                    break;
                case "iba":
                    listBoxCategoryList.ItemsSource = DBHelper.GetTags("IBA ");
                    break;
                case "ingredient":
                    // Ingredients arrive as TagViewModel items, so the selection handler's
                    // TagViewModel cast works for them too.
                    listBoxCategoryList.ItemsSource = DBHelper.GetIngredientsAsTags();
                    break;
            }
        }

        void listBoxCategoryList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxCategoryList.SelectedIndex != -1)
            {
                string url = string.Empty;
                TagViewModel item = listBoxCategoryList.SelectedItem as TagViewModel;
                // Only these three name prefixes mark a tag, and every other name takes the
                // ingredient branch. The title is lower-cased and escaped so that spaces and
                // colons stay intact inside the query string.
                if (item.TagName.StartsWith("Base: ") || item.TagName.StartsWith("Glass: ") || item.TagName.StartsWith("IBA "))
                {
                    // For example, TagId 7 named "Base: Gin" gives title=base%3A%20gin&filter=tag_7.
                    url = string.Format("/ShowCocktailsList.xaml?title={0}&filter={1}{2}", Uri.EscapeDataString(item.TagName.ToLower()), "tag_", item.TagId);
                }
                else
                {
                    // Ingredient 12 named "Lime Juice" gives title=lime%20juice&filter=ing_12.
                    url = string.Format("/ShowCocktailsList.xaml?title={0}&filter={1}{2}", Uri.EscapeDataString(item.TagName.ToLower()), "ing_", item.TagId);
                }
                NavigationService.Navigate(new Uri(url, UriKind.RelativeOrAbsolute));
            }
            // Clearing the selection lets the same row be tapped again after returning; the event
            // raised by this reset fails the -1 check.
            listBoxCategoryList.SelectedIndex = -1;
        }
    }
}
