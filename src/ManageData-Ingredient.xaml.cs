/*
 * Lists the stored ingredients and lets the user add or delete one. The list is filled from
 * DBHelper when it loads, and adding navigates to a separate page. Deleting asks for confirmation,
 * removes the selected record through DBHelper, then reloads the whole list so it matches storage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Cocktail_Genie
{
    public partial class ManageData_Ingredient : PhoneApplicationPage
    {
        // Constructor
        public ManageData_Ingredient()
        {
            InitializeComponent();
        }

        private void listIngredients_Loaded(object sender, RoutedEventArgs e)
        {
            // Queried in the Loaded handler rather than in the constructor, so the list reflects
            // storage each time this event fires.
            listIngredients.ItemsSource = DBHelper.GetIngredients();
        }

        // Add Ingredient
        private void AddIngredient(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/ManageData-Ingredient-Add.xaml", UriKind.Relative));
        }

        // Edit Ingredient
        private void EditIngredient(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so both edit and delete require a
            // selection first.
            if (listIngredients.SelectedIndex != -1)
            {
                MessageBox.Show("soon");
            }
            else
            {
                MessageBox.Show("Please select a record first.");
            }
        }

        // Delete Ingredient
        private void DeleteIngredient(object sender, EventArgs e)
        {
            if (listIngredients.SelectedIndex != -1)
            {
                MessageBoxResult warning = MessageBox.Show("Press OK to delete.", "Delete?", MessageBoxButton.OKCancel);

                if (warning == MessageBoxResult.OK)
                {
                    // The as cast yields null if the selected item is not an IngredientViewModel;
                    // the result goes straight to DBHelper.
                    IngredientViewModel item = listIngredients.SelectedItem as IngredientViewModel;
                    DBHelper.DeleteIngredient(item);
                    // Rebinding to a fresh query is what removes the deleted row from the screen,
                    // and clearing the selection afterwards means the next delete needs a new
                    // selection.
                    listIngredients.ItemsSource = DBHelper.GetIngredients();
                    listIngredients.SelectedIndex = -1;
                }
            }
            else 
            {
                MessageBox.Show("Please select a record first.");
            }

        }

    }
}
