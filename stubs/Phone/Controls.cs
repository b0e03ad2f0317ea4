// Stand-in for the Silverlight controls that the pages use (System.Windows.Controls), the mouse
// event of Image (System.Windows.Input) and BitmapImage (System.Windows.Media.Imaging). Headless:
// they hold their state and raise their events; nothing is drawn or laid out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        private readonly List<FrameworkElement> _children = new List<FrameworkElement>();

        public IList<FrameworkElement> Children
        {
            get { return _children; }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return _children; }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : FrameworkElement
    {
        /// <summary>
        /// Setting Text raises no TextChanged event in this stub. Silverlight's TextBox raises
        /// TextChanged whenever Text changes, including changes made from code.
        /// </summary>
        public string Text { get; set; } = "";
    }

    public class CheckBox : FrameworkElement
    {
        /// <summary>
        /// Setting IsChecked raises no Checked or Unchecked event here. Silverlight's CheckBox
        /// raises one of them on each change.
        /// </summary>
        public bool? IsChecked { get; set; } = false;
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;

        internal void RaiseMouseLeftButtonDown()
        {
            if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, new MouseButtonEventArgs());
        }
    }

    public class ListBox : FrameworkElement
    {
        private readonly List<object> _items = new List<object>();
        private IEnumerable _itemsSource;
        private int _selectedIndex = -1;

        public string DisplayMemberPath { get; set; }

        // The items written inside the ListBox, or those of ItemsSource when it is set.
        public IList<object> Items
        {
            // With ItemsSource set, this returns a new copy, so Add or Remove on it changes
            // nothing. In Silverlight, Items is read-only in that case and throws on such calls.
            get { return _itemsSource == null ? _items : _itemsSource.Cast<object>().ToList(); }
        }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                object removed = SelectedItem;
                _itemsSource = value;
                Select(-1, removed);
            }
        }

        public object SelectedItem
        {
            get { return _selectedIndex == -1 ? null : Items[_selectedIndex]; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= Items.Count)
                    throw new ArgumentOutOfRangeException("SelectedIndex", value, "no such item");
                Select(value, SelectedItem);
            }
        }

        // Every change of the selection, back to -1 too, raises SelectionChanged.
        private void Select(int index, object removed)
        {
            if (index == _selectedIndex)
                return;
            _selectedIndex = index;
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectionChangedEventArgs(removed == null ? new object[0] : new[] { removed }, index == -1 ? new object[0] : new[] { SelectedItem }));
        }

        public event SelectionChangedEventHandler SelectionChanged;
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    // Keeps its Uri; the image is not read.
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}
