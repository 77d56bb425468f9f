/*
 * Static helpers that map an int or string to an enum member, returning a default when undefined,
 * and build tab indentation.
 */
namespace EntityFactory.Common {
  /// <summary>Application-wide constants and helper methods</summary>
  public static class AppGlobals {
    static AppGlobals() {
    }

    public static T IntToEnum<T>(int value, T defaultValue) {
      T val = System.Enum.IsDefined(typeof(T), value) ? (T)(object)value : defaultValue;

      return val;
    }

    public static T StringToEnum<T>(string value, T defaultValue) {
      T val = System.Enum.IsDefined(typeof(T), value) ? (T)System.Enum.Parse(typeof(T), value) : defaultValue;

      return val;
    }

    /// <summary>
    /// Pads an empty string, so Tabs(2) gives two tab characters.
    /// </summary>
    public static string Tabs(int count) {
      string ret = string.Empty;

      return ret.PadRight(count, '\t');
    }
  }
}
