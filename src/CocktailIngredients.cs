using System.ComponentModel;

namespace Cocktail_Genie
{
    /// <summary>
    /// A bindable ingredient row: quantity and ingredient name for one cocktail.
    /// </summary>
    public class CocktailIngredients : INotifyPropertyChanged
    {
        #region Properties
        // For binding to input controls, the properties need to fire Property Change

        private string _quantityName;
        public string QuantityName
        {
            get { return _quantityName; }
            set
            {
                _quantityName = value;
                NotifyPropertyChanged("QuantityName");
            }
        }

        private string _ingredientName;
        public string IngredientName
        {
            get { return _ingredientName; }
            set
            {
                _ingredientName = value;
                NotifyPropertyChanged("IngredientName");
            }
        }

        #endregion

        #region Property Changed Notification

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
