// Stand-in for the vendor platform's IPropertiesCollection: the evaluated MSBuild properties of a
// project's configuration, by name.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public interface IPropertiesCollection : IReadOnlyDictionary<string, string>
  {
    /// <summary>The property's value, or the default when the project does not set it.</summary>
    string GetReadOnlyValueSafe(string name, string defaultValue = null);
  }
}
