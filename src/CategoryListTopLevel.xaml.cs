/*
 * Lists the top-level category entries and navigates to the page named by a tapped entry's LinkURI
 * when it starts with "/". Other values do nothing, and the selection is then cleared so the entry
 * can be tapped again.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Cocktail_Genie
{
    public partial class CategoryListTopLevel : PhoneApplicationPage
    {
        public CategoryListTopLevel()
        {
            InitializeComponent();
        }

        void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxCategoryListTopLevel.SelectedIndex != -1)
            {
                ItemViewModel item = listBoxCategoryListTopLevel.SelectedItem as ItemViewModel;
                if (item.LinkURI.StartsWith("/"))
                {
                    NavigationService.Navigate(new Uri(item.LinkURI, UriKind.Relative));
                }
            }
            listBoxCategoryListTopLevel.SelectedIndex = -1;
        }
    }
}
