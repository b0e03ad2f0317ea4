/*
 * Maps one ingredient row for LINQ to SQL, in a table named after the class, with a key the
 * database numbers, a name and an Enabled flag. Unlike CocktailId, QuantityId and TagId,
 * IngredientId is an identity column. Code that adds an ingredient therefore leaves the id unset
 * and reads it back after SubmitChanges. Setters raise PropertyChanging before storing the value
 * and PropertyChanged after, even when the value is unchanged.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class IngredientViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define IngredientId: private field, public property and database column.
        private int _ingredientId;

        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert: a value set before the insert is not written.
        /// After SubmitChanges the property holds the number the database gave. For example, it is
        /// 0 before the submit and the new identity value after it.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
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

        // Define IngredientName: private field, public property and database column.
        private string _ingredientName;

        /// <summary>
        /// NOT NULL and at most 100 characters; a null name makes the insert or update fail.
        /// </summary>
        [Column(DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string IngredientName
        {
            get
            {
                return _ingredientName;
            }
            set
            {
                NotifyPropertyChanging("IngredientName");
                _ingredientName = value;
                NotifyPropertyChanged("IngredientName");
            }
        }

        // Define Enabled: private field, public property and database column.
        private bool _enabled;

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
