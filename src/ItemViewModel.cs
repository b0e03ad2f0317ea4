using System.ComponentModel;

namespace Cocktail_Genie
{
    /// <summary>
    /// A menu entry: the text shown and where it leads, a "/" page path or a keyword such as
    /// "random" or "rate".
    /// </summary>
    public class ItemViewModel : INotifyPropertyChanged
    {
        private string _lineOne;
        public string LineOne
        {
            get { return _lineOne; }
            set
            {
                if (value != _lineOne)
                {
                    _lineOne = value;
                    NotifyPropertyChanged("LineOne");
                }
            }
        }

        private string _linkURI;
        public string LinkURI
        {
            get { return _linkURI; }
            set
            {
                if (value != _linkURI)
                {
                    _linkURI = value;
                    NotifyPropertyChanged("LinkURI");
                }
            }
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
