/*
 * End-to-end xUnit tests that drive the cocktail app through the Phone host and read the text
 * screens it prints. The constructor copies the packaged Cocktails.sdf into a new temporary
 * folder, points PHONE_APPDATA and PHONE_ISOSTORE there, captures console output and starts the
 * app. Do feeds command lines through Console.In to Phone.Execute, so a message box raised by one
 * command reads its answer from the next line, and Items cuts a list's entries out of the returned
 * screen. Some tests also call DBHelper directly to check stored counts. Parallel runs are
 * disabled because the tests share the console, the environment variables and the static Phone and
 * Application state.
 */
using System;
using System.IO;
using System.Linq;
using Cocktail_Genie;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app as the host does, on a copy of the packaged data in a temporary
// folder, drives it with the host's commands and reads the screen.
public class JobTests : IDisposable
{
    /// <summary>
    /// A random folder name gives each test instance its own copy of the data; Dispose deletes it.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// Collects everything the app prints, including the [message], [mail] and [store] lines, so
    /// tests check those side effects by searching this text.
    /// </summary>
    private readonly StringWriter _printed = new StringWriter();

    public JobTests()
    {
        Directory.CreateDirectory(Path.Combine(_folder, "appdata"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Cocktails.sdf"), Path.Combine(_folder, "appdata", "Cocktails.sdf"));
        // These must be set before Phone.Start so that the app reads its recipes and creates its
        // isolated store under the test folder; the first test checks that CocktailsIsoStore.sdf
        // appears there at start.
        Environment.SetEnvironmentVariable("PHONE_APPDATA", Path.Combine(_folder, "appdata"));
        Environment.SetEnvironmentVariable("PHONE_ISOSTORE", Path.Combine(_folder, "isostore"));
        Console.SetOut(_printed);
        Phone.Start();
    }

    public void Dispose()
    {
        // Deleting recursively removes both databases; the environment variables keep pointing at
        // the deleted folder until the next test's constructor overwrites them.
        Directory.Delete(_folder, true);
    }

    // Runs the lines as the host reads them (a MessageBox takes its answer from the next line)
    // and returns the screen after the last.
    private string Do(params string[] lines)
    {
        // Each loop pass reads one line as a command, but an OKCancel message box raised inside
        // Execute reads the following line itself, so Do("press delete", "ok") is one command plus
        // its answer.
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        string line;
        while ((line = Console.ReadLine()) != null)
            Phone.Execute(line);
        // Only the screen after the last command is returned, so a test that needs an intermediate
        // screen calls Do once per screen.
        return Phone.Screen();
    }

    // The item lines of a ListBox on the screen.
    private static string[] Items(string screen, string list)
    {
        // For a screen holding "listBoxX:" followed by "  0: a", "  1: b" and then an unindented
        // line, this returns ["0: a", "1: b"]; if the heading is absent, the result is empty.
        return screen.Split('\n').SkipWhile(l => l != list + ":").Skip(1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Trim()).ToArray();
    }

    // Main page -> categories -> base spirits -> Base: Gin (Martini, Negroni) -> cocktail n.
    private string ViewGinCocktail(int n)
    {
        // The index n picks from the Gin list, where Martini is 0 and Negroni is 1.
        return Do("tap listBoxMainCocktails 0", "tap listBoxCategoryListTopLevel 0", "tap listBoxCategoryList 0", "tap listBoxShowCocktails " + n);
    }

    private string Home()
    {
        // Four backs undo the four navigations of ViewGinCocktail, ending on the main page.
        return Do("back", "back", "back", "back");
    }

    [Fact]
    public void StartShowsTheMenuAndMakesTheStatsStore()
    {
        string screen = Phone.Screen();
        Assert.StartsWith("== /MainPage.xaml", screen);
        Assert.Equal(new[] { "0: categories", "1: random cocktail", "2: ingredients", "3: help", "4: about", "5: rate this app" }, Items(screen, "listBoxMainCocktails"));
        Assert.Empty(Items(screen, "listBoxMainFavorites"));
        Assert.True(File.Exists(Path.Combine(_folder, "isostore", "CocktailsIsoStore.sdf")));
    }

    [Fact]
    public void BrowseListsEachCategoryAndItsCocktails()
    {
        Do("tap listBoxMainCocktails 0");
        // Each category list is reached by going back to the top-level list and tapping another
        // entry, so "back" always precedes the next tap.
        Assert.Equal(new[] { "0: Base: Gin", "1: Base: Rum" }, Items(Do("tap listBoxCategoryListTopLevel 0"), "listBoxCategoryList"));
        Assert.Equal(new[] { "0: Glass: Cocktail glass", "1: Glass: Highball", "2: Glass: Old fashioned" }, Items(Do("back", "tap listBoxCategoryListTopLevel 1"), "listBoxCategoryList"));
        Assert.Equal(new[] { "0: IBA Contemporary Classics", "1: IBA Unforgettables" }, Items(Do("back", "tap listBoxCategoryListTopLevel 2"), "listBoxCategoryList"));
        string[] ingredients = Items(Do("back", "tap listBoxCategoryListTopLevel 3"), "listBoxCategoryList");
        Assert.Equal("3: Lime juice", ingredients[3]);
        Assert.DoesNotContain("Soda water", string.Join(",", ingredients));

        // Lime juice: the disabled Margarita is left out; Base: Gin: the disabled link is.
        Assert.Equal(new[] { "0: Daiquiri", "1: Mojito" }, Items(Do("tap listBoxCategoryList 3"), "listBoxShowCocktails"));
        string gin = Do("back", "back", "tap listBoxCategoryListTopLevel 0", "tap listBoxCategoryList 0");
        // The escaped, lower-case title and filter=tag_1 form the query that the frame splits into
        // the detail list's NavigationContext.QueryString.
        Assert.StartsWith("== /ShowCocktailsList.xaml?title=base%3A%20gin&filter=tag_1", gin);
        Assert.Equal(new[] { "0: Martini", "1: Negroni" }, Items(gin, "listBoxShowCocktails"));
        Assert.StartsWith("== /ShowCocktailDetail.xaml?id=3", Do("tap listBoxShowCocktails 1"));
    }

    [Fact]
    public void DetailsShowIngredientsAndStepsAndCountTheView()
    {
        string screen = ViewGinCocktail(0);
        Assert.Contains("\nMartini\n", screen);
        Assert.Equal(new[] { "0: QuantityName=6 cl, IngredientName=Gin", "1: QuantityName=1 cl, IngredientName=Dry vermouth" }, Items(screen, "listBoxShowIngredients"));
        Assert.Equal(new[] { "0: Pour the gin and dry vermouth into a mixing glass with ice.", "1: Stir well until chilled.", "2: Strain into a chilled cocktail glass." }, Items(screen, "listBoxShowSteps"));
        // A single detail view gives an access count of exactly 1, read straight from the
        // database.
        Assert.Equal(1, DBHelper.GetFrequentCocktails().Single(s => s.CocktailName == "Martini").AccessCount);
    }

    [Fact]
    public void RandomOpensAnEnabledCocktail()
    {
        string screen = Do("tap listBoxMainCocktails 1");
        Assert.StartsWith("== /ShowCocktailDetail.xaml?id=", screen);
        // The fourth screen line is taken as the cocktail name, and it must be one of the four
        // enabled cocktails that the last test lists.
        Assert.Contains(screen.Split('\n')[3], new[] { "Martini", "Mojito", "Negroni", "Daiquiri" });
    }

    [Fact]
    public void TheStarFlipsTheFavoriteAndTheMainPageFollows()
    {
        Assert.Contains("imageIsFavorite: /Cocktail_Genie;component/Images/favorite-icon-gray.png", ViewGinCocktail(1));
        // Touching the star on Negroni turns its icon from gray to coloured.
        Assert.Contains("imageIsFavorite: /Cocktail_Genie;component/Images/favorite-icon.png", Do("touch imageIsFavorite"));
        Home();
        ViewGinCocktail(0);
        Do("touch imageIsFavorite");
        // Martini comes first even though Negroni was starred first.
        Assert.Equal(new[] { "0: Martini", "1: Negroni" }, Items(Home(), "listBoxMainFavorites"));

        // Starting again on the same folder shows that the favorites were kept in the isolated
        // store database, not only in memory.
        Phone.Start();
        Assert.Equal(new[] { "0: Martini", "1: Negroni" }, Items(Phone.Screen(), "listBoxMainFavorites"));
        Do("tap listBoxMainFavorites 0");
        Assert.Contains("favorite-icon-gray.png", Do("touch imageIsFavorite"));
        // Unstarring Martini and going back leaves only Negroni, so the main page rereads the
        // favorites when it is shown again.
        Assert.Equal(new[] { "0: Negroni" }, Items(Do("back"), "listBoxMainFavorites"));
    }

    [Fact]
    public void FrequentAndRecentFollowTheViews()
    {
        ViewGinCocktail(0);
        Home();
        // Opening frequent entry 0 (Martini, viewed once) counts a second Martini view; with
        // Negroni then viewed once, the frequent list is Martini (2) before Negroni (1), while the
        // recent list puts the latest view, Negroni, first.
        Do("tap listBoxMainFrequent 0", "back");
        ViewGinCocktail(1);
        string screen = Home();
        Assert.Equal(new[] { "0: Martini", "1: Negroni" }, Items(screen, "listBoxMainFrequent"));
        Assert.Equal(new[] { "0: Negroni", "1: Martini" }, Items(screen, "listBoxMainRecent"));
    }

    [Fact]
    public void IngredientsAreAddedAndDeletedAfterOk()
    {
        // With nothing selected, edit and delete each print the prompt once, so the text splits
        // into three pieces and the count is 2.
        Do("tap listBoxMainCocktails 2", "press edit", "press delete");
        Assert.Equal(2, _printed.ToString().Split("Please select a record first.").Length - 1);
        Do("tap listIngredients 0", "press edit");
        // Edit with a record selected only prints the "soon" message.
        Assert.Contains("[message] soon", _printed.ToString());

        string screen = Do("press add", "type textBoxIngredientName Orange bitters", "press save");
        Assert.StartsWith("== /ManageData-Ingredient.xaml", screen);
        // The 11 packaged ingredients take indices 0 to 10, so the new one appears at 11, and the
        // last assertion's count of 11 confirms it was removed again.
        Assert.Equal("11: Orange bitters", Items(screen, "listIngredients")[11]);
        // The added ingredient also shows up in the ingredient category list reached from the main
        // menu.
        Assert.Contains("Orange bitters", Do("back", "tap listBoxMainCocktails 0", "tap listBoxCategoryListTopLevel 3"));

        Do("back", "back", "back", "tap listBoxMainCocktails 2", "tap listIngredients 11");
        // "cancel" answers the confirmation, so the record stays.
        Assert.Contains("11: Orange bitters", Do("press delete", "cancel"));
        // "ok" confirms, and the ingredient leaves the list.
        Assert.DoesNotContain("Orange bitters", Do("press delete", "ok"));
        Assert.Equal(11, DBHelper.GetIngredients().Count);
    }

    [Fact]
    public void AboutShowsTheVersionSendsFeedbackAndRates()
    {
        string version = typeof(App).Assembly.GetName().Version.ToString();
        // The version shown is the app assembly's version, which also ends the feedback mail
        // subject.
        Assert.Contains("\nversion\n" + version + "\n", Do("tap listBoxMainCocktails 4"));
        // Taps two About entries; afterwards both a mail line and a store line must be in the
        // output, and entry 2 opens Help.
        Do("tap listBoxAboutItems 1", "tap listBoxAboutItems 0");
        Assert.Contains("subject: Feedback about Cocktail Genie " + version + " |", _printed.ToString());
        Assert.Contains("[store]", _printed.ToString());
        Assert.StartsWith("== /Help.xaml", Do("tap listBoxAboutItems 2"));
    }

    [Fact]
    public void HelpLinksToAboutAndRates()
    {
        Do("tap listBoxMainCocktails 3", "tap listBoxHelpItems 1");
        Assert.Contains("[store]", _printed.ToString());
        Assert.StartsWith("== /About.xaml", Do("tap listBoxHelpItems 0"));
    }

    [Fact]
    public void RateFromTheMainMenuOpensTheReview()
    {
        // Rating from the main menu stays on the main page and only prints the store line.
        Assert.StartsWith("== /MainPage.xaml", Do("tap listBoxMainCocktails 5"));
        Assert.Contains("[store] the review page of this app", _printed.ToString());
    }

    [Fact]
    public void DeleteDatabaseRemovesTheRecipesAndCreateDatabaseMakesAnEmptyOne()
    {
        // DBHelper is called directly here, outside any command.
        DBHelper.DeleteDatabase();
        Assert.False(File.Exists(Path.Combine(_folder, "appdata", "Cocktails.sdf")));
        DBHelper.CreateDatabase();
        Assert.Empty(DBHelper.GetIngredients());
        // The new recipe database is empty, while the isolated store file made at start is still
        // there.
        Assert.True(File.Exists(Path.Combine(_folder, "isostore", "CocktailsIsoStore.sdf")));
    }

    [Fact]
    public void CocktailsListWithoutFilterHoldsAllEnabledByName()
    {
        // A null filter gives every enabled cocktail, ordered by name.
        Assert.Equal(new[] { "Daiquiri", "Martini", "Mojito", "Negroni" }, DBHelper.GetCocktailsList(null).Select(c => c.CocktailName));
    }
}
