// Stand-in for the vendor platform's EditorConfigValueTypeInfo: the type of an EditorConfig
// property's value, and its values by alias.
using System.Collections.Generic;
using JetBrains.Application.Catalogs;

namespace JetBrains.MelbeTra.Psi.EditorConfig
{
  public sealed class EditorConfigValueTypeInfo
  {
    public EditorConfigValueTypeInfo(PartCatalogType valueType, IReadOnlyCollection<IEditorConfigValueInfo> values)
    {
      ValueType = valueType;
      Values = values;
    }

    public PartCatalogType ValueType { get; }
    public IReadOnlyCollection<IEditorConfigValueInfo> Values { get; }
  }
}
