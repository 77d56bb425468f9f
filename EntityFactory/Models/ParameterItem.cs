/*
 * Plain record of one stored procedure parameter, with schema, procedure and parameter
 * identifiers, type, length, output flag and default value; ParameterItems fills itself from the
 * business layer singleton when constructed.
 */
namespace EntityFactory.Models {
  using System.Collections.Generic;

  using EntityFactory.Database;

  using PaddedwallDAL;

  public class ParameterItem {
    public int SchemaID { get; set; }

    public string SchemaName {
      get;
      set;
    }

    public int ProcObjectID {
      get;
      set;
    }

    public string ProcName {
      get;
      set;
    }

    public int ParameterID {
      get;
      set;
    }

    public string ParameterName {
      get;
      set;
    }

    public string ParameterType {
      get;
      set;
    }

    public int ParameterLength {
      get;
      set;
    }

    public bool IsOutputParameter {
      get;
      set;
    }

    public bool HasDefaultValue {
      get;
      set;
    }

    public object DefaultValue {
      get;
      set;
    }
  }

  public class ParameterItems : List<ParameterItem> {
    public ParameterItems() {
      // Loaded in the constructor, so creating the list triggers the lookup.
      List<ParameterItem> x = BLLSingleton.Instance.BLL.GetParameterItems();
      this.AddRange(x);
    }
  }
}
