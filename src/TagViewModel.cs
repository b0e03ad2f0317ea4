/*
 * Maps one tag row for LINQ to SQL, in a table named after the class, with the same shape as
 * CocktailViewModel's row. It holds an id that the caller assigns, a name of up to 100 characters
 * and an Enabled flag. Each setter raises PropertyChanging, stores the value, then raises
 * PropertyChanged. There is no check for an equal value, so listeners get both events on every
 * assignment.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class TagViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define TagId: private field, public property and database column.
        private int _tagId;

        /// <summary>
        /// The table's only key, and it is not database-generated. Two tags with the same id cannot
        /// both be stored, and an id that is never set is 0.
        /// </summary>
        [Column(IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
        public int TagId
        {
            get
            {
                return _tagId;
            }
            set
            {
                NotifyPropertyChanging("TagId");
                _tagId = value;
                NotifyPropertyChanged("TagId");
            }
        }

        // Define TagName: private field, public property and database column.
        private string _tagName;

        /// <summary>
        /// NOT NULL: a tag with a null name fails on insert or update.
        /// </summary>
        [Column(DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string TagName
        {
            get
            {
                return _tagName;
            }
            set
            {
                NotifyPropertyChanging("TagName");
                _tagName = value;
                NotifyPropertyChanged("TagName");
            }
        }

        // Define Enabled: private field, public property and database column.
        private bool _enabled;

        /// <summary>
        /// Bit NOT NULL: false in a new row until it is set.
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
