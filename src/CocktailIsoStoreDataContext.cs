/*
 * Opens a LINQ to SQL context over a writable database in isolated storage that exposes only the
 * stat rows, unlike the read-only bundled database.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Cocktail_Genie
{
    public class CocktailIsoStoreDataContext : DataContext
    {
        // Static connection strings to the databases
        public static string DBConnectionString = "Data Source=isostore:/CocktailsIsoStore.sdf";

        public Table<StatViewModel> StatItems;
        public CocktailIsoStoreDataContext(string connectionString) : base(connectionString)
        {
        }
    }
}
