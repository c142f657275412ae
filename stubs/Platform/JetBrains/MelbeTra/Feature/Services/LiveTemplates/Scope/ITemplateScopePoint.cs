// Stand-in for the vendor platform's ITemplateScopePoint: a scope that templates are offered in (any
// project, a project of a kind, a language's files and so on), stored with a template by its type.
using System;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public interface ITemplateScopePoint
  {
    /// <summary>The scope's id (its type's default one).</summary>
    Guid UID { get; }

    Guid GetDefaultUID();
    string PresentableShortName { get; }
  }
}
