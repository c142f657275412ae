// Stand-in for the vendor platform's PropertyDefinition: a "name = value" line of a section of a
// solution file.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public sealed class PropertyDefinition
  {
    public PropertyDefinition(string propertyName, string propertyValue)
    {
      PropertyName = propertyName;
      PropertyValue = propertyValue;
    }

    public string PropertyName { get; }
    public string PropertyValue { get; set; }
  }
}
