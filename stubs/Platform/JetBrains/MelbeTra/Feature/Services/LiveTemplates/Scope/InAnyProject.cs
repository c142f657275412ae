// Stand-in for the vendor platform's InAnyProject: the scope of templates offered in any project,
// the main scope of its category; scopes of projects of a kind derive from it with ids of their own.
using System;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public class InAnyProject : IMainScopePoint
  {
    private static readonly Guid DefaultUid = new Guid("b6f1a8f9-ba3d-4f4f-9ed7-f4c9e5f5c4a1");

    public Guid UID => GetDefaultUID();
    public virtual Guid GetDefaultUID() => DefaultUid;
    public virtual string PresentableShortName => "Any project";
    public string QuickListTitle => PresentableShortName;
    public Guid QuickListUID => GetDefaultUID();

    public override string ToString() => PresentableShortName;
  }
}
