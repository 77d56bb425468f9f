/*
 * Record of a table or view by schema and item id and name; TableViewItems loads the list from the
 * business layer when constructed.
 */
namespace EntityFactory.Models {
  using System.Collections.Generic;

  using EntityFactory.Database;

  using PaddedwallDAL;

  public class TableViewItem {
    public int SchemaID {
      get;
      set;
    }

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

    /// <summary>
    /// VMTableViewItem treats exactly TABLE as a table and any other value as a view.
    /// </summary>
    public string ItemType {
      get;
      set;
    }
  }

  public class TableViewItems : List<TableViewItem> {
    public TableViewItems() {
      List<TableViewItem> x = BLLSingleton.Instance.BLL.GetTableViewItems();
      this.AddRange(x);
    }
  }
}
