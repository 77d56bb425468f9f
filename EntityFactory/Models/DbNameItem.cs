/*
 * Fetches the list of database names by pointing the shared connection string at master, querying,
 * and restoring the previous database.
 */
namespace EntityFactory.Models {
  using System.Collections.Generic;

  using EntityFactory.Database;

  using PaddedwallDAL;

  public class DbNameItem {
    public string DbName { get; set; }
  }

  public class DbNameItems : List<DbNameItem> {
    public DbNameItems() {
      string currentDb = FactoryConnectionStringleton.Instance.EFConnString.DatabaseName;
      FactoryConnectionStringleton.Instance.EFConnString.ChangeDatabase("master");
      
      List<DbNameItem> x;
      try {
        x = BLLSingleton.Instance.BLL.GetDBNames();
      }
      finally {
        // Runs even when the query throws, so the shared connection never stays on master.
        FactoryConnectionStringleton.Instance.EFConnString.ChangeDatabase(currentDb);
      }

      this.AddRange(x);
    }
  }
}
