using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Cocktail_Genie
{
    /// <summary>
    /// Maps tables in the read-only database shipped in the app package; the Mode=Read Only
    /// connection string means it is used for queries only.
    /// </summary>
    public class CocktailDataContext : DataContext
    {
        // Static references to connection strings to the databases
        // - DataContext used for reading all database data
        public static string DBConnectionString = "Data Source=appdata:/Cocktails.sdf;Mode=Read Only";

        // Entities to access the Cocktail Database NOT the IsolatedStorageDatabase

        public Table<CocktailViewModel> CocktailItems;
        public Table<IngredientViewModel> IngredientItems;
        public Table<QuantityViewModel> QuantityItems;
        public Table<TagViewModel> TagItems;
        public Table<StatViewModel> StatItems;
        public Table<StepViewModel> StepItems;
        public Table<CocktailIngredientViewModel> CocktailIngredientItems;
        public Table<CocktailTagViewModel> CocktailTagItems;

        public CocktailDataContext(string connectionString) : base(connectionString)
        {
        }
    }
}
