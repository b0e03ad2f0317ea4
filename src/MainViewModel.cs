/*
 * Holds the main menu as an observable list of ItemViewModel entries; App.ViewModel creates one
 * instance on first use and shares it. LoadData fills the list with six fixed entries and then
 * sets IsDataLoaded, whose change is announced to bound controls.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Cocktail_Genie
{
    public class MainViewModel : INotifyPropertyChanged
    {
        public MainViewModel()
        {
            this.Items = new ObservableCollection<ItemViewModel>();
        }

        /// <summary>
        /// The entries of the main menu.
        /// </summary>
        public ObservableCollection<ItemViewModel> Items { get; private set; }

        private bool _isDataLoaded;
        public bool IsDataLoaded
        {
            get { return _isDataLoaded; }
            // The setter is private: only LoadData turns the flag on, and nothing in this class
            // turns it off.
            private set
            {
                _isDataLoaded = value;
                NotifyPropertyChanged("IsDataLoaded");
            }
        }

        /// <summary>
        /// Fills the main menu.
        /// </summary>
        public void LoadData()
        {
            // Items is not cleared first, so a second call appends the same six entries again.
            // Each Add raises CollectionChanged, so a bound list grows one entry at a time.
            this.Items.Add(new ItemViewModel() { LineOne = "categories", LinkURI = "/CategoryListTopLevel.xaml" });
            this.Items.Add(new ItemViewModel() { LineOne = "random cocktail", LinkURI = "random" });
            this.Items.Add(new ItemViewModel() { LineOne = "ingredients", LinkURI = "/ManageData-Ingredient.xaml" });
            this.Items.Add(new ItemViewModel() { LineOne = "help", LinkURI = "/Help.xaml" });
            this.Items.Add(new ItemViewModel() { LineOne = "about", LinkURI = "/About.xaml" });
            this.Items.Add(new ItemViewModel() { LineOne = "rate this app", LinkURI = "rate" });

            this.IsDataLoaded = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
