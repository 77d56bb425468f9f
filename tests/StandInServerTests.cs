using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EntityFactory;
using EntityFactory.Database;
using EntityFactory.ViewModels;
using Xunit;

// The program's singletons are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Joins the program's classes as the program does, against the stand-in server in Data/.
    /// </summary>
    public abstract class StandInServerTests
    {
        protected static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

        protected VMAppSettings AppSettings => VMAppSettings.Settings;

        protected StandInServerTests()
        {
            // The Settings page's Next sets up the connection; the pages then switch the database.
            AppSettings.SetDefaults(DefaultSetter.ALL);
            FactoryConnectionStringleton.Instance.Init("master", DataFolder, "master");
            BLLSingleton.Instance.Init(FactoryConnectionStringleton.Instance.EFConnString);
        }

        protected static void UseDatabase(string name)
        {
            FactoryConnectionStringleton.Instance.EFConnString.ChangeDatabase(name);
        }

        protected static GeneratorSettings NewGenSettings(bool viewmodels = false)
        {
            string folder = Path.Combine(Path.GetTempPath(), "EntityFactoryTests", Guid.NewGuid().ToString("N"));
            return new GeneratorSettings
            {
                ModelPath = Path.Combine(folder, "Models"),
                ViewmodelPath = Path.Combine(folder, "Viewmodels"),
                GenViewmodelFiles = viewmodels
            };
        }

        protected static T Item<T>(IEnumerable<T> items, string name) where T : VMBaseGenCode
        {
            return items.Single(x => x.ItemName == name);
        }
    }
}
