/*
 * Maps rows that link a cocktail to an ingredient and a quantity, with an enabled flag, to a LINQ
 * to SQL table named after the class. Each of the four column properties raises PropertyChanging
 * before it stores the new value and PropertyChanged after it. That lets a DataContext record the
 * old value for change tracking and lets bound controls refresh. The setters do not compare old
 * and new values, so assigning the same value still raises both events.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class CocktailIngredientViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define ID: private field, public property and database column.
        private int _cocktailId;

        /// <summary>
        /// NOT NULL with CanBeNull false keeps nulls out of the column; a newly constructed object
        /// holds 0 here until the property is set.
        /// </summary>
        [Column(DbType = "INT NOT NULL", CanBeNull = false)]
        public int CocktailId
        {
            get
            {
                return _cocktailId;
            }
            set
            {
                // Raised before the store so listeners see the property while it still holds the
                // old value; moving it after the assignment would hand change tracking the new
                // value as the original.
                NotifyPropertyChanging("CocktailId");
                _cocktailId = value;
                NotifyPropertyChanged("CocktailId");
            }
        }

        // Define QuantityId: private field, public property and database column.
        private int _quantityId;

        [Column(DbType = "INT NOT NULL", CanBeNull = false)]
        public int QuantityId
        {
            get
            {
                return _quantityId;
            }
            set
            {
                NotifyPropertyChanging("QuantityId");
                _quantityId = value;
                NotifyPropertyChanged("QuantityId");
            }
        }

        // Define IngredientId: private field, public property and database column.
        private int _ingredientId;

        [Column(DbType = "INT NOT NULL", CanBeNull = false)]
        public int IngredientId
        {
            get
            {
                return _ingredientId;
            }
            set
            {
                NotifyPropertyChanging("IngredientId");
                _ingredientId = value;
                NotifyPropertyChanged("IngredientId");
            }
        }

        // Define Enabled: private field, public property and database column.
        private bool _enabled;

        /// <summary>
        /// Bit maps to the bool property; a new instance starts as false.
        /// </summary>
        [Column(DbType = "Bit NOT NULL", CanBeNull = false)]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                NotifyPropertyChanging("Enabled");
                _enabled = value;
                NotifyPropertyChanged("Enabled");
            }
        }


        // Implement INotifyPropertyChanged interface
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // The event field is null when nothing has subscribed, and invoking a null delegate
            // throws NullReferenceException, hence the check.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Implement INotifyPropertyChanging interface
        public event PropertyChangingEventHandler PropertyChanging;
        private void NotifyPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}
