/*
 * Runs the About page: it shows the running assembly's version and acts on a tapped list entry
 * according to its LinkURI. A path starting with "/" navigates to that page, "rate" calls
 * App.LaunchReview, "email" calls App.SendEmail with the version in the subject, and other values
 * do nothing.
 */
using System;
using System.Reflection;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Cocktail_Genie
{
    public partial class About : PhoneApplicationPage
    {
        public string ApplicationVersion
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                var assemblyName = new AssemblyName(assembly.FullName);
                return assemblyName.Version.ToString();
            }
        }

        public About()
        {
            InitializeComponent();
        }

        void listBoxAboutItems_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (listBoxAboutItems.SelectedIndex != -1)
            {
                ItemViewModel item = listBoxAboutItems.SelectedItem as ItemViewModel;
                if (item.LinkURI.StartsWith("/"))
                {
                    NavigationService.Navigate(new Uri(item.LinkURI, UriKind.Relative));
                }
                else if (item.LinkURI.Equals("rate"))
                {
                    App.LaunchReview();
                }
                else if (item.LinkURI.Equals("email"))
                {
                    App.SendEmail(
                        "Cocktail Genie Feedback <feedback@mail.example>",
                        "Feedback about Cocktail Genie " + ApplicationVersion,
                        "Please type your message here." );
                }
            }
            // Resetting to -1 lets the same entry be tapped again; the SelectionChanged raised by
            // this reset fails the -1 check above.
            listBoxAboutItems.SelectedIndex = -1;
        }

        private void textBlockApplicationVersion_Loaded(object sender, RoutedEventArgs e)
        {
            textBlockApplicationVersion.Text = ApplicationVersion;
        }
    }
}
