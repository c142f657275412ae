// Stand-in for the vendor platform's IMacroDefinition: a macro that templates' variables name, which makes its implementations.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros
{
  public interface IMacroDefinition
  {
    IMacroImplementation CreateImplementation(IEnumerable<ITemplateScopePoint> scopePoints, IHotspotSession session, IEnumerable<IMacroParameterValue> arguments);
  }
}
