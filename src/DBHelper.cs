using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Windows;

namespace Cocktail_Genie
{
	
	/// <summary>
	/// Static data-access helpers. Most methods open a short-lived context and dispose it before
	/// returning, so results are materialised with ToList first; the lookups that use
	/// App.CocktailDataContext keep their entities tied to that shared context.
	/// </summary>
	public class DBHelper
	{
		//Called during app startup to ensure the database file exists.
		public static void CreateDatabase()
		{
			using (CocktailDataContext db = new CocktailDataContext(CocktailDataContext.DBConnectionString))
			{
				if (db.DatabaseExists() == false)
				{
					db.CreateDatabase();
				}

			}
		}
		
		//Creates the Isostore database used to store read-write data in the app
		public static void CreateIsoStoreDatabase()
		{
			using (CocktailIsoStoreDataContext db = new CocktailIsoStoreDataContext(CocktailIsoStoreDataContext.DBConnectionString))
			{
				if (db.DatabaseExists() == false)
				{
					db.CreateDatabase();
				}

			}
		}
		/// <summary>
		/// Only removes the recipe database; the IsoStore database holding stats and favourites is
		/// left in place.
		/// </summary>
		public static void DeleteDatabase()
		{
			using (CocktailDataContext db = new CocktailDataContext(CocktailDataContext.DBConnectionString))
			{
				if (db.DatabaseExists())
				{
					db.DeleteDatabase();
				}

			}
		}

		public static void AddIngredient(IngredientViewModel ingredient)
		{
			using (CocktailDataContext db = new CocktailDataContext(CocktailDataContext.DBConnectionString))
			{
				if (db.DatabaseExists())
				{

					// Skipped silently when the database file does not exist, so nothing is
					// inserted and no error is raised.
					db.IngredientItems.InsertOnSubmit(ingredient);
					db.SubmitChanges();
				}
			}
		}

		public static void DeleteIngredient(IngredientViewModel ingredient)
		{

			using (CocktailDataContext db = new CocktailDataContext(CocktailDataContext.DBConnectionString))
			{
				if (db.DatabaseExists())
				{
					// The entity comes from a context that has already been disposed, so it must
					// be attached to this one before it can be marked for deletion.
					db.IngredientItems.Attach(ingredient);
					db.IngredientItems.DeleteOnSubmit(ingredient);
					db.SubmitChanges();

				}
			}
		}
		                
		// Select all ingredients and return them
		public static IList<IngredientViewModel> GetIngredients()
		{
			// Use a LINQ to SQL query to get a list of all Ingredients

			IList<IngredientViewModel> data;

			using (CocktailDataContext db = new CocktailDataContext(CocktailDataContext.DBConnectionString))
			{
				var query = from ingredient in db.IngredientItems
							select ingredient;

				data = query.ToList();
			}

			return data;
		}

		//Select all ingredients with an Enabled value of 'True' and return them as tags
		public static IList<TagViewModel> GetIngredientsAsTags()
		{
			// Use a LINQ query to get a list of enabled Ingredients as tags

			IList<TagViewModel> data;

			using (CocktailDataContext db = new CocktailDataContext(CocktailDataContext.DBConnectionString))
			{
				// ToArray loads every ingredient into memory first, so the filter and the
				// projection to TagViewModel run in C# rather than in SQL.
				var query = from ingredient in db.IngredientItems.ToArray<IngredientViewModel>()
							where ingredient.Enabled.Equals(true)
							select new TagViewModel()
							{
								TagName = ingredient.IngredientName,
								TagId = ingredient.IngredientId
							};

				data = query.ToList();
			}

			return data;
		}

		public static IList<StatViewModel> GetFavoriteCocktails()
		{
			// Use a LINQ to SQL query to get a list of Favorite StatViewModels
			// Return ordered by cocktail name
			
			IList<StatViewModel> data;

			using (CocktailIsoStoreDataContext db = new CocktailIsoStoreDataContext(CocktailIsoStoreDataContext.DBConnectionString))
			{
				var query = from cocktails in db.StatItems
							where cocktails.IsFavorite.Equals(true) 
							orderby cocktails.CocktailName ascending
							select cocktails;

				data = query.ToList();
			}

			return data;
		}

		public static IList<StatViewModel> GetFrequentCocktails()
		{
			// Use a LINQ to SQL query to get the 10 most frequent StatViewModels
			// Return ordered by access count

			IList<StatViewModel> data;

			using (CocktailIsoStoreDataContext db = new CocktailIsoStoreDataContext(CocktailIsoStoreDataContext.DBConnectionString))
			{
				var query = from cocktails in db.StatItems 
							orderby cocktails.AccessCount descending 
							select cocktails;

				// Take(10) is applied after the ordering, so this returns the ten highest access
				// counts, or fewer when fewer cocktails have been viewed.
				data = query.Take(10).ToList();
			}

			return data;
		}

		public static IList<TagViewModel> GetTags(string tagPrefix)
		{
			// Use a LINQ to SQL query to get a list of CocktailTagViewModels 
			// Return Taglist ordered by name

			IList<TagViewModel> data;


			var query = from tag in App.CocktailDataContext.TagItems
						where tag.Enabled.Equals(true) && tag.TagName.StartsWith(tagPrefix)
						orderby tag.TagName ascending
						select tag;

			data = query.ToList();


			return data;
		}

		public static IList<StatViewModel> GetRecentCocktails()
		{
			// Use a LINQ to SQL query to get the 10 most recent StatViewModels
			// Return ordered by last access datetime

			IList<StatViewModel> data;

			using (CocktailIsoStoreDataContext db = new CocktailIsoStoreDataContext(CocktailIsoStoreDataContext.DBConnectionString))
			{
				var query = from cocktails in db.StatItems
							orderby cocktails.LastAccess descending 
							select cocktails;

				data = query.Take(10).ToList();
			}

			return data;
		}

		public static int GetRandomCocktail()
		{
			// Use a LINQ to SQL query to get a random cocktail
			// Return Id of random cocktail in the list

			var cocktails = from cocktail in App.CocktailDataContext.CocktailItems 
							where cocktail.Enabled.Equals(true) 
							select cocktail;


			// Count and Skip each run as separate queries on the same filter, so the list is read
			// twice.
			int listCount = cocktails.Count(); // total amount of cocktails in list

			// A new Random is seeded from the clock, so two calls made very close together can
			// return the same cocktail.
			var rnd = new Random();
			// Next(n) returns a value from 0 to n-1; with 3 cocktails the index is 0, 1 or 2. When
			// n is 0 it returns 0, FirstOrDefault yields null, and reading CocktailId then throws.
			int cocktailIndex = rnd.Next(listCount); // Pick a random cocktail

			return cocktails.Skip(cocktailIndex).FirstOrDefault().CocktailId;
		}

		//Get a specific cocktail based on id
		public static CocktailViewModel GetCocktail(string Id)
		{
			IList<CocktailViewModel> data;

			var query = from cocktail in App.CocktailDataContext.CocktailItems
						where cocktail.CocktailId.Equals(Id)
						select cocktail;

			data = query.ToList();

			return data.FirstOrDefault();
		}

		// Get a specific quantity based on Id
		public static QuantityViewModel GetQuantity(string Id)
		{
			IList<QuantityViewModel> data;

			var query = from quantity in App.CocktailDataContext.QuantityItems
						where quantity.QuantityId.Equals(Id)
						select quantity;

			data = query.ToList();

			return data.FirstOrDefault();
		}

		// Get a specific Ingredient by Id
		public static IngredientViewModel GetIngredient(string Id)
		{
			IList<IngredientViewModel> data;
			
			var query = from ingredient in App.CocktailDataContext.IngredientItems
						where ingredient.IngredientId.Equals(Id)
						select ingredient;

			data = query.ToList();

			return data.FirstOrDefault();
		}

		// Select the enabled cocktails ordered by name: "tag_N" those of tag N, "ing_N" those of
		// ingredient N, null all of them
		public static IList<CocktailListItem> GetCocktailsList(string filter)
		{
			IList<CocktailListItem> data;

			using (CocktailDataContext db = new CocktailDataContext(CocktailDataContext.DBConnectionString))
			{
				IList<int> ids = null;
				if (filter != null && filter.StartsWith("tag_"))
				{
					string tagId = filter.Substring(4);
					ids = (from link in db.CocktailTagItems
						   where link.TagId.Equals(tagId) && link.Enabled.Equals(true)
						   select link.CocktailId).ToList();
				}
				else if (filter != null && filter.StartsWith("ing_"))
				{
					string ingredientId = filter.Substring(4);
					ids = (from link in db.CocktailIngredientItems
						   where link.IngredientId.Equals(ingredientId) && link.Enabled.Equals(true)
						   select link.CocktailId).ToList();
				}

				var query = from cocktail in db.CocktailItems
							where cocktail.Enabled.Equals(true) && (ids == null || ids.Contains(cocktail.CocktailId))
							orderby cocktail.CocktailName ascending
							select new CocktailListItem()
							{
								CocktailId = cocktail.CocktailId,
								CocktailName = cocktail.CocktailName
							};

				data = query.ToList();
			}

			return data;
		}

		// Select the enabled ingredients of a cocktail, each with its quantity
		public static IList<CocktailIngredients> GetCocktailIngredients(string Id)
		{
			var query = from item in App.CocktailDataContext.CocktailIngredientItems
						where item.CocktailId.Equals(Id) && item.Enabled.Equals(true)
						select item;

			IList<CocktailIngredients> data = new List<CocktailIngredients>();
			foreach (CocktailIngredientViewModel item in query.ToList())
			{
				data.Add(new CocktailIngredients()
				{
					QuantityName = GetQuantity(item.QuantityId.ToString()).QuantityName,
					IngredientName = GetIngredient(item.IngredientId.ToString()).IngredientName
				});
			}

			return data;
		}

		// Update the cocktail stats 
		public static void UpdateStats(int Id, string Name)
		{
			using (CocktailIsoStoreDataContext db = new CocktailIsoStoreDataContext(CocktailIsoStoreDataContext.DBConnectionString))
			{
				// SingleOrDefault throws if more than one stat row has this id, so the code relies
				// on one row per cocktail.
				var query = (from c in db.StatItems
							 where c.CocktailId.Equals(Id)
							 select c).SingleOrDefault();

				if (query != null)
				{
					// Times are stored in UTC so the recent list orders the same way whatever the
					// device time zone.
					query.LastAccess = DateTime.UtcNow;
					query.AccessCount += 1;
				}
				else
				{
					// The first view of a cocktail creates its stat row with a count of 1 and not
					// a favourite; any later toggle or status lookup depends on this row existing.
					var cocktail = new StatViewModel();
					cocktail.CocktailId = Id;
					cocktail.CocktailName = Name;
					cocktail.AccessCount = 1;
					cocktail.LastAccess = DateTime.UtcNow;
					cocktail.IsFavorite = false;

					db.StatItems.InsertOnSubmit(cocktail); // Add a new cocktail to the list of stats																
				}

				db.SubmitChanges(); 
			}
		}


		//Toggle favorite status of a cocktail
		public static Boolean ToggleFavorite(int Id)
		{
			Boolean Favorite; // the new value is returned to the UI
			using (CocktailIsoStoreDataContext db = new CocktailIsoStoreDataContext(CocktailIsoStoreDataContext.DBConnectionString))
			{
				// Single throws when no stat row exists, so UpdateStats must have run for this
				// cocktail first.
				var query = (from c in db.StatItems
							 where c.CocktailId.Equals(Id)
							 select c).Single();

				query.IsFavorite = !query.IsFavorite;

				db.SubmitChanges();
				// Read after SubmitChanges, so the value returned is the one that was saved.
				Favorite = query.IsFavorite;
			}
			return Favorite;
		}

		// Returns the favorite status of the selected cocktail
		public static Boolean GetFavoriteStatus(int Id)
		{
			Boolean Favorite;
			using (CocktailIsoStoreDataContext db = new CocktailIsoStoreDataContext(CocktailIsoStoreDataContext.DBConnectionString))
			{
				// Single throws when no stat row exists for this id.
				var query = (from c in db.StatItems
							 where c.CocktailId.Equals(Id)
							 select c).Single();

				Favorite = query.IsFavorite;
			}
			return Favorite;
		}

		// Select all steps with an Id of 'Id' and return those Steps as ordered by StepNumber
		public static IList<StepViewModel> GetSteps(string Id)
		{
			// Use a LINQ to SQL query to get a list of Steps ordered by StepNumber

			IList<StepViewModel> data;

				// Steps are sorted by StepNumber, so that value sets the order they are displayed
				// in; disabled steps are left out.
				var query = from step in App.CocktailDataContext.StepItems
							where step.CocktailId.Equals(Id) && step.Enabled.Equals(true)
							orderby step.StepNumber
							select step;

				data = query.ToList();

			return data;
		}
	}
}
