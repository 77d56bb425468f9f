namespace EntityFactory.Models {
  public class QueryItem {
    /// <summary> Schema Name</summary>
    public string SchemaName { get; set; }

    /// <summary> Item Name (Proc, Table, View, etc.)</summary>
    public string ItemName {
      get;
      set;
    }

    /// <summary> Item Type</summary>
    public string ItemType {
      get;
      set;
    }
  }
}
