/*
 * Maps rows that link a cocktail to a tag, with an enabled flag, to a LINQ to SQL table named
 * after the class, in the same shape as the ingredient link but without a quantity column. Every
 * setter raises PropertyChanging, stores the value, then raises PropertyChanged, even when the
 * value is unchanged. This lets a DataContext track edits and lets bindings refresh.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class CocktailTagViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define ID: private field, public property and database column.
        private int _cocktailId;

        /// <summary>
        /// Together with TagId this column identifies the pair the row links; neither column is
        /// marked as a primary key here.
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
                NotifyPropertyChanging("CocktailId");
                _cocktailId = value;
                NotifyPropertyChanged("CocktailId");
            }
        }

        // Define TagId: private field, public property and database column.
        private int _tagId;

        [Column(DbType = "INT NOT NULL", CanBeNull = false)]
        public int TagId
        {
            get
            {
                return _tagId;
            }
            set
            {
                // PropertyChanging fires first so the old TagId is still readable by listeners
                // when it is raised.
                NotifyPropertyChanging("TagId");
                _tagId = value;
                NotifyPropertyChanged("TagId");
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
            // Null when nobody has subscribed; the check avoids a NullReferenceException on
            // invocation.
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}
