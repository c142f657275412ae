// Stand-in for the vendor platform's collector of the highlighters that the backend registers: the
// RegisterHighlighter attributes of the types of the backend's loaded assemblies, one description
// for each attribute id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Application;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  [ShellComponent]
  public class RiderHighlighterCollectorHost
  {
    public IRiderHighlighterDescriptionStorage CollectDescriptions()
    {
      var attributes = AppDomain.CurrentDomain.GetAssemblies()
        .Where(assembly => assembly.GetName().Name?.StartsWith("JetBrains.") == true)
        .SelectMany(assembly => assembly.GetCustomAttributes<RegisterHighlighterAttribute>().Concat(Types(assembly).SelectMany(type => type.GetCustomAttributes<RegisterHighlighterAttribute>(false))));
      var descriptions = new Dictionary<string, RiderHighlighterDescription>();
      foreach (var attribute in attributes)
        descriptions.TryAdd(attribute.AttributeId, new RiderHighlighterDescription(attribute));
      return new Storage(descriptions.Values.OrderBy(description => description.AttributeId, StringComparer.Ordinal).ToList());
    }

    private static IEnumerable<Type> Types(Assembly assembly)
    {
      try
      {
        return assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        return e.Types.Where(type => type != null);
      }
    }

    private sealed class Storage : IRiderHighlighterDescriptionStorage
    {
      private readonly IReadOnlyList<RiderHighlighterDescription> myDescriptions;
      public Storage(IReadOnlyList<RiderHighlighterDescription> descriptions) { myDescriptions = descriptions; }
      public IReadOnlyList<RiderHighlighterDescription> GetDescriptions() => myDescriptions;
    }
  }
}
