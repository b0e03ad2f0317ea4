/*
 * Holds a cocktail's id and name as a bindable list row, raising PropertyChanged with the
 * property's name on every set so bound controls refresh, even when the new value equals the old
 * one.
 */
using System.ComponentModel;

namespace Cocktail_Genie
{
    public class CocktailListItem : INotifyPropertyChanged
    {
        #region Properties
        // For binding to input controls, the properties need to fire Property Change

        private int _cocktailId;
        public int CocktailId
        {
            get { return _cocktailId; }
            set
            {
                _cocktailId = value;
                // The string must match the property name exactly, or bound controls won't
                // refresh.
                NotifyPropertyChanged("CocktailId");
            }
        }

        private string _cocktailName;
        public string CocktailName
        {
            get { return _cocktailName; }
            set
            {
                _cocktailName = value;
                NotifyPropertyChanged("CocktailName");
            }
        }

        #endregion

        #region Property Changed Notification

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and invoking it would throw.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
