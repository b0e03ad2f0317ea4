/*
 * Maps one quantity row for LINQ to SQL, in a table named after the class. The row holds a
 * caller-assigned id and the quantity's text, with no Enabled column, unlike the cocktail,
 * ingredient, step and tag rows. Setters announce each change before and after storing it, even
 * for an equal value, through INotifyPropertyChanging and INotifyPropertyChanged.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class QuantityViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define QuantityId: private field, public property and database column.
        private int _quantityId;

        /// <summary>
        /// Not database-generated: each new row needs its own id set before submitting, or the
        /// insert collides with the existing key.
        /// </summary>
        [Column(IsPrimaryKey = true, DbType = "INT NOT NULL", CanBeNull = false)]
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

        // Define QuantityName: private field, public property and database column.
        private string _quantityName;

        /// <summary>
        /// NOT NULL and at most 100 characters, the same limit as the ingredient and cocktail
        /// names.
        /// </summary>
        [Column(DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string QuantityName
        {
            get
            {
                return _quantityName;
            }
            set
            {
                NotifyPropertyChanging("QuantityName");
                _quantityName = value;
                NotifyPropertyChanged("QuantityName");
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
