// Stand-in for the vendor platform's MsBuildModelHelper: builds the MSBuild host's models and those of
// the IDE's editor of a project's properties.
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Rider.Model;

namespace JetBrains.Platform.MsBuildHost.Utils
{
  public static class MsBuildModelHelper
  {
    public static RdSaveProperty CreateSimpleSaveProperty(string name, string value) => new RdSaveProperty(name, value);

    /// <summary>A value of a combo box of the project's properties: the property's value and its presentation.</summary>
    public static RdEditPropertyItemComboBoxValue CreateSimpleEditPropertyItemComboBoxValue(string value, string presentation) =>
      new RdEditPropertyItemComboBoxValue(value, presentation);
  }
}
