/*
 * Record of one stored procedure with its schema, id, name and body text; StoredProcItems loads
 * them from the business layer on construction.
 */
namespace EntityFactory.Models {
  using System.Collections.Generic;

  using EntityFactory.Database;

  using PaddedwallDAL;

  public class StoredProcItem {
    public int SchemaID { get; set; }

    public string SchemaName {
      get;
      set;
    }

    public int ItemID {
      get;
      set;
    }

    public string ItemName {
      get;
      set;
    }

    public string ProcBody {
      get;
      set;
    }
  }

  public class StoredProcItems : List<StoredProcItem> {
    public StoredProcItems() {
      List<StoredProcItem> x = BLLSingleton.Instance.BLL.GetStoredProcItems();
      // A null result leaves the list empty instead of failing.
      if (x != null) {
        this.AddRange(x);
      }
    }
  }
}
