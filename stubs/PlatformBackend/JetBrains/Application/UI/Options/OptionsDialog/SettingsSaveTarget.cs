// Stand-in for the vendor platform's target layer of an options dialog's save.
using JetBrains.DataFlow;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class SettingsSaveTarget
  {
    public SettingsSaveTarget(string displayName, string originText, double priority, bool isDefault)
    {
      DisplayName = new Property<string>("DisplayName", displayName);
      OriginText = new Property<string>("OriginText", originText);
      Priority = priority;
      IsDefault = isDefault;
    }

    public IProperty<string> DisplayName { get; }
    public IProperty<string> OriginText { get; }
    public double Priority { get; }
    public bool IsDefault { get; }
  }
}
