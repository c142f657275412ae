// Stand-in for the vendor platform's IMainScopePoint: the main scope of a category of templates, the
// one whose quick list of file templates the IDE's "new file" menu shows.
using System;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public interface IMainScopePoint : ITemplateScopePoint
  {
    string QuickListTitle { get; }
    Guid QuickListUID { get; }
  }
}
