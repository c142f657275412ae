// Stand-in for the vendor platform's PartCatalogAttribute: an attribute of a part, as it is written
// on the class.
using System.Reflection;

namespace JetBrains.Application.Catalogs
{
  public readonly struct PartCatalogAttribute
  {
    private readonly CustomAttributeData myData;

    public PartCatalogAttribute(CustomAttributeData data) { myData = data; }

    /// <summary>The argument of the name, where the attribute is written with it.</summary>
    public PartCatalogAttributeArgument? TryFindArgument(string name)
    {
      foreach (var argument in myData.NamedArguments)
        if (argument.MemberName == name) return new PartCatalogAttributeArgument(argument.TypedValue.Value);
      return null;
    }
  }
}
