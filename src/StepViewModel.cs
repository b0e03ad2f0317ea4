/*
 * Maps one step row for LINQ to SQL: a cocktail id, a step number, up to 500 characters of text
 * and an Enabled flag. No column is marked IsPrimaryKey. Nothing stops two rows from sharing a
 * cocktail id and step number, and the mapping gives LINQ to SQL no key to identify a row by.
 * Setters raise PropertyChanging and PropertyChanged around each store, even for an equal value.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace Cocktail_Genie
{
    [Table]
    public class StepViewModel : INotifyPropertyChanged, INotifyPropertyChanging
    {
        // Define CocktailId: private field, public property and database column.
        private int _cocktailId;

        /// <summary>
        /// Not a key: any number of rows may carry the same cocktail id.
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

        // Define StepNumber: private field, public property and database column.
        private int _stepNumber;

        /// <summary>
        /// With no key, LINQ to SQL treats this table as read-only. Rows can be queried, but
        /// inserting, deleting or changing them through the context is refused.
        /// </summary>
        [Column(DbType = "INT NOT NULL", CanBeNull = false)]
        public int StepNumber
        {
            get
            {
                return _stepNumber;
            }
            set
            {
                NotifyPropertyChanging("StepNumber");
                _stepNumber = value;
                NotifyPropertyChanged("StepNumber");
            }
        }

        // Define StepText: private field, public property and database column.
        private string _stepText;

        /// <summary>
        /// NVarChar(500) NOT NULL, five times the 100-character limit of the name columns.
        /// </summary>
        [Column(DbType = "NVarChar(500) NOT NULL", CanBeNull = false)]
        public string StepText
        {
            get
            {
                return _stepText;
            }
            set
            {
                NotifyPropertyChanging("StepText");
                _stepText = value;
                NotifyPropertyChanged("StepText");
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
