// Stand-in for the vendor platform's MsBuildModelHelper: builds the MSBuild host's models and the
// values that the project properties' combo boxes offer.
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Rider.Model;

namespace JetBrains.Platform.MsBuildHost.Utils
{
  public static class MsBuildModelHelper
  {
    public static RdSaveProperty CreateSimpleSaveProperty(string name, string value) => new RdSaveProperty(name, value);

    /// <summary>A property for all configurations (the configuration null) as the simple one.</summary>
    public static RdSaveProperty CreateSimpleSaveProperty(string name, string value, string configuration) => new RdSaveProperty(name, value);

    public static RdEditPropertyItemComboBoxValue CreateSimpleEditPropertyItemComboBoxValue(string id, string presentation) =>
      new RdEditPropertyItemComboBoxValue(id, presentation, false);
  }
}
