/*
 * Runs the Help page, where a tapped entry acts by its LinkURI: a "/" path navigates, "rate" calls
 * App.LaunchReview, and anything else is ignored.
 */
using System;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Cocktail_Genie
{
    public partial class Help : PhoneApplicationPage
    {
        public Help()
        {
            InitializeComponent();
        }

        void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxHelpItems.SelectedIndex != -1)
            {
                ItemViewModel item = listBoxHelpItems.SelectedItem as ItemViewModel;
                if (item.LinkURI.StartsWith("/"))
                {
                    NavigationService.Navigate(new Uri(item.LinkURI, UriKind.Relative));
                }
                else if (item.LinkURI.Equals("rate"))
                {
                    App.LaunchReview();
                }
            }
            // Clearing the selection lets the same entry be tapped again.
            listBoxHelpItems.SelectedIndex = -1;
        }
    }
}
