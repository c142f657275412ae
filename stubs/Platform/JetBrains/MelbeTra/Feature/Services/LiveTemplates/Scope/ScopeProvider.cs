// Stand-in for the vendor platform's ScopeProvider: the scopes of templates that a context (a
// project, a file) is in, and the scopes that it makes again from a stored template's scope type.
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public abstract class ScopeProvider
  {
    /// <summary>Each makes a scope of the stored type name it knows, or gives null.</summary>
    protected List<Func<string, ITemplateScopePoint>> Creators { get; } = new List<Func<string, ITemplateScopePoint>>();

    protected static ITemplateScopePoint TryToCreate<T>(string typeName) where T : ITemplateScopePoint, new() =>
      typeName == typeof(T).Name ? new T() : null;

    /// <summary>The scope of the stored type name, null where this provider does not know it.</summary>
    public ITemplateScopePoint CreateScope(string typeName)
    {
      foreach (var creator in Creators)
        if (creator(typeName) is { } scope) return scope;
      return null;
    }

    public abstract IEnumerable<ITemplateScopePoint> ProvideScopePoints(TemplateAcceptanceContext context);
  }
}
