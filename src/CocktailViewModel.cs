/*
 * Maps one row of a LINQ to SQL table that takes the class name, since [Table] sets no Name. The
 * row holds a cocktail id that the caller supplies as the key, a name and an Enabled flag. Each
 * setter raises PropertyChanging while the old value is still in place, then stores the value,
 * then raises PropertyChanged. A change tracker can therefore note the row before it changes, and
 * bound controls refresh afterwards.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class CocktailViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define CocktailId: private field, public property and database column.
        private int _cocktailId;

        /// <summary>
        /// This is the primary key, but it is not IsDbGenerated, so the database assigns nothing. A
        /// new row must be given a distinct id before it is submitted. The default 0 counts as an
        /// id like any other.
        /// </summary>
        [Column(IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int CocktailId
        {
            get
            {
                return _cocktailId;
            }
            set
            {
                NotifyPropertyChanging("CocktailId");
                _cocktailId = value;
                NotifyPropertyChanged("CocktailId");
            }
        }

        // Define CocktailName: private field, public property and database column.
        private string _cocktailName;

        /// <summary>
        /// NVarChar(100) NOT NULL: a null name, or one longer than 100 characters, cannot be
        /// stored.
        /// </summary>
        [Column(DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string CocktailName
        {
            get
            {
                return _cocktailName;
            }
            set
            {
                NotifyPropertyChanging("CocktailName");
                _cocktailName = value;
                NotifyPropertyChanged("CocktailName");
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
