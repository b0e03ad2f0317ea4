/*
 * Saves a new ingredient built from the page's name box and enabled check box through DBHelper,
 * then returns to the previous page.
 */
using System;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Cocktail_Genie
{
    public partial class ManageData_Ingredient_Add : PhoneApplicationPage
    {
        public ManageData_Ingredient_Add()
        {
            InitializeComponent();
        }

        private void SaveNewIngredient(object sender, EventArgs e)
        {
            IngredientViewModel ingredient = new IngredientViewModel
            {
                IngredientName = textBoxIngredientName.Text,
                Enabled = checkBoxEnabled.IsChecked.Value
            };
            DBHelper.AddIngredient(ingredient);
            // GoBack runs only after the AddIngredient call has returned.
            NavigationService.GoBack();
        }
    }
}
