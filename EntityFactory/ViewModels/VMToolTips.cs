/*
 * Singleton holding tooltip entries; Init replaces Tips with a fresh collection holding one added
 * entry.
 */
namespace EntityFactory.ViewModels {
  using WpfCommon.Converters;

  using PaddedwallDAL;

  public sealed class VMToolTips : Singleton<VMToolTips> {
    public ToolTipItems Tips { get; set; }

    public void Init() {
      this.Tips = new ToolTipItems();

      this.Tips.Add("", "", "");
    }
  }
}
