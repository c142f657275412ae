// Stand-in for the vendor platform's MsBuildModelHelper: builds the MSBuild host's models.
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.Platform.MsBuildHost.Utils
{
  public static class MsBuildModelHelper
  {
    public static RdSaveProperty CreateSimpleSaveProperty(string name, string value) => new RdSaveProperty(name, value);
  }
}
