// Stand-in for the vendor platform's SectionDefinition: a section of a solution file (a
// GlobalSection, or a ProjectSection of a project), "Name" = "preSolution" or "postSolution", with
// its "name = value" lines in their order.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public sealed class SectionDefinition
  {
    private readonly List<PropertyDefinition> myProperties = new List<PropertyDefinition>();

    public SectionDefinition(string name, string position)
    {
      Name = name;
      Position = position;
    }

    public string Name { get; }
    public string Position { get; }
    public IReadOnlyList<PropertyDefinition> Properties => myProperties;

    public IEnumerable<PropertyDefinition> GetProperties(string name) =>
      myProperties.Where(p => p.PropertyName == name).ToList();

    /// <summary>The values of the section's lines of the name, in order.</summary>
    public IEnumerable<string> GetPropertyValues(string name) => GetProperties(name).Select(p => p.PropertyValue).ToList();

    public PropertyDefinition AddProperty(string name, string value)
    {
      var property = new PropertyDefinition(name, value);
      myProperties.Add(property);
      return property;
    }

    public void RemoveProperty(PropertyDefinition property) => myProperties.Remove(property);
  }
}
