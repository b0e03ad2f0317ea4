// The host: a console program that plays the phone's part. It creates the app, navigates its
// root frame to /MainPage.xaml and prints the screen, then reads one command a line until the
// input ends and prints the screen after each (see README.md).
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

public static class Phone
{
    private static PhoneApplicationFrame Frame
    {
        get { return (PhoneApplicationFrame)Application.Current.RootVisual; }
    }

    public static void Start()
    {
        new Cocktail_Genie.App();
        Application.Current.Dispatcher.Run(() => Frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative)));
    }

    // Runs one command; false when "back" leaves the first page, which ends the program.
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        string rest = line.Trim().Substring(words[0].Length).Trim();
        if (words[0] == "back" && !Frame.CanGoBack)
            return false;
        Application.Current.Dispatcher.Run(() => Do(words, rest));
        return true;
    }

    private static void Do(string[] words, string rest)
    {
        switch (words[0])
        {
            case "tap":
                Find<ListBox>(words[1]).SelectedIndex = int.Parse(words[2]);
                break;
            case "type":
                Find<TextBox>(words[1]).Text = words.Length > 2 ? words[2] : "";
                break;
            case "check":
            case "uncheck":
                Find<CheckBox>(rest).IsChecked = words[0] == "check";
                break;
            case "press":
                ApplicationBarIconButton button = Frame.Content.ApplicationBar == null ? null
                    : Frame.Content.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == rest);
                if (button == null)
                    throw new ArgumentException("no application bar button " + rest + " on this page");
                button.RaiseClick();
                break;
            case "touch":
                Find<Image>(rest).RaiseMouseLeftButtonDown();
                break;
            case "back":
                Frame.GoBack();
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    private static T Find<T>(string name) where T : FrameworkElement
    {
        T element = Frame.Content.FindName(name) as T;
        if (element == null)
            throw new ArgumentException("no " + typeof(T).Name + " named " + name + " on this page");
        return element;
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + Frame.CurrentSource + "\n");
        Print(Frame.Content, screen);
        if (Frame.Content.ApplicationBar != null)
            screen.AppendLine(string.Join(" ", Frame.Content.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().Select(b => "[" + b.Text + "]")));
        return screen.ToString();
    }

    private static void Print(FrameworkElement element, StringBuilder screen)
    {
        if (element is TextBlock && ((TextBlock)element).Text.Length > 0)
            screen.AppendLine(((TextBlock)element).Text);
        else if (element is TextBox)
            screen.AppendLine(element.Name + ": [" + ((TextBox)element).Text + "]");
        else if (element is CheckBox)
            screen.AppendLine(element.Name + ": " + (((CheckBox)element).IsChecked == true ? "[x]" : "[ ]"));
        else if (element is Image)
            screen.AppendLine(element.Name + ": " + (((Image)element).Source is BitmapImage ? ((BitmapImage)((Image)element).Source).UriSource.ToString() : ""));
        else if (element is ListBox)
        {
            ListBox list = (ListBox)element;
            screen.AppendLine(list.Name + ":");
            for (int i = 0; i < list.Items.Count; i++)
                screen.AppendLine("  " + i + ": " + ItemText(list.Items[i], list.DisplayMemberPath));
        }
        foreach (FrameworkElement child in element.LogicalChildren)
            Print(child, screen);
    }

    // The DisplayMemberPath value, else the item's public properties as Name=Value.
    private static string ItemText(object item, string path)
    {
        if (path != null)
            return Convert.ToString(item.GetType().GetProperty(path).GetValue(item));
        return string.Join(", ", item.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(item)));
    }

    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            try
            {
                if (!Execute(line))
                    break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetBaseException().Message);
            }
            Console.Write(Screen());
        }
    }
}
