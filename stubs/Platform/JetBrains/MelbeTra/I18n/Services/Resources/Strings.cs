// Stand-in for the vendor platform's resource strings of the inspections: each key with its own
// name as value.
namespace JetBrains.MelbeTra.I18n.Services.Resources
{
  public static class Strings
  {
    public static string Qodana_LocalInspections_Text => nameof(Qodana_LocalInspections_Text);
    public static string Qodana_InspectCodeFinder_Text => nameof(Qodana_InspectCodeFinder_Text);
    public static string Qodana_InspectCode_Text => nameof(Qodana_InspectCode_Text);
  }
}
