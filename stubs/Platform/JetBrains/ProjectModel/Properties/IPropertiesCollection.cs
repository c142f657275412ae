// Stand-in for the vendor platform's IPropertiesCollection: the evaluated MSBuild properties of a
// project's configuration.
namespace JetBrains.ProjectModel.Properties
{
  public interface IPropertiesCollection
  {
    /// <summary>The property's value, or the default when the project does not set it.</summary>
    string GetReadOnlyValueSafe(string name, string defaultValue = null);
  }
}
