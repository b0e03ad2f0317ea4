/*
 * Maps one row per cocktail id for LINQ to SQL, holding a name, an access count, a last-access
 * time and a favorite flag. CocktailId is the sole key, so a cocktail has at most one such row,
 * and inserting a second row for the same id breaks the key. All five columns are NOT NULL. Every
 * setter raises PropertyChanging, stores the value, then raises PropertyChanged.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class StatViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define CocktailId: private field, public property and database column.
        private int _cocktailId;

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
        /// This is a column of its own, separate from CocktailViewModel.CocktailName; changing one
        /// does not change the other.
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

        // Define AccessCount: private field, public property and database column.
        private int _accessCount;

        /// <summary>
        /// Holds 0 in a new row until it is set. It is a 32-bit int, matching INT in the database.
        /// </summary>
        [Column(DbType = "INT NOT NULL", CanBeNull = false)]
        public int AccessCount
        {
            get
            {
                return _accessCount;
            }
            set
            {
                NotifyPropertyChanging("AccessCount");
                _accessCount = value;
                NotifyPropertyChanged("AccessCount");
            }
        }

        // Define LastAccess: private field, public property and database column.
        private System.DateTime _lastAccess;

        /// <summary>
        /// NOT NULL with no default here, so a new row needs LastAccess set. default(DateTime) is
        /// 0001-01-01, which is earlier than 1753-01-01, the first day SQL CE's datetime type
        /// holds, so the insert would fail. The stored value keeps no time zone, whether it was set
        /// from local time or UTC.
        /// </summary>
        [Column(DbType = "DateTime NOT NULL", CanBeNull = false)]
        public System.DateTime LastAccess
        {
            get
            {
                return _lastAccess;
            }
            set
            {
                NotifyPropertyChanging("LastAccess");
                _lastAccess = value;
                NotifyPropertyChanged("LastAccess");
            }
        }

        // Define IsFavorite: private field, public property and database column.
        private bool _isFavorite;

        /// <summary>
        /// Bit NOT NULL: false in a new row until it is set.
        /// </summary>
        [Column(DbType = "Bit NOT NULL", CanBeNull = false)]
        public bool IsFavorite
        {
            get
            {
                return _isFavorite;
            }
            set
            {
                NotifyPropertyChanging("IsFavorite");
                _isFavorite = value;
                NotifyPropertyChanged("IsFavorite");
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
