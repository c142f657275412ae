// Stand-in for the vendor platform's AnyCompiledIconClass: the icon of a compiled icon class (its static Id).
using System.Reflection;
using JetBrains.Application.Catalogs;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Application.UI.Icons.CompiledIcons
{
  public static class AnyCompiledIconClass
  {
    /// <summary>The icon id of the class, or null (the failure handled as the error mode says) where it is no compiled icon class.</summary>
    public static IconId TryGetAnyCompiledIconClassId(PartCatalogType iconClass, OnError onError)
    {
      var type = iconClass.Bind();
      if (type.GetField("Id", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) is IconId id) return id;
      onError.Handle(new System.ArgumentException($"{type.FullName} is not a compiled icon class"));
      return null;
    }
  }
}
