// Stand-in for the vendor platform's MacroManager: the macros of the product (those that its parts define as components).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros
{
  [ShellComponent]
  public class MacroManager
  {
    public MacroManager(IEnumerable<IMacroDefinition> definitions)
    {
      Definitions = definitions.ToList();
      Instance = this;
    }

    public static MacroManager Instance { get; private set; }

    public IReadOnlyList<IMacroDefinition> Definitions { get; }

    /// <summary>The macro\'s implementation for the arguments, while the lifetime lasts.</summary>
    public IMacroImplementation CreateImplementation(Lifetime lifetime, IMacroDefinition definition, IEnumerable<ITemplateScopePoint> scopePoints, IHotspotSession session, IEnumerable<IMacroParameterValue> arguments) =>
      definition.CreateImplementation(scopePoints, session, arguments);
  }
}
