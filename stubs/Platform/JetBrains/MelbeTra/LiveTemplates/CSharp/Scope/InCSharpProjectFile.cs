// Stand-in for the vendor platform's InCSharpProjectFile: the scope of templates offered for C# files
// of projects (file templates of C# code).
using System;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.LiveTemplates.CSharp.Scope
{
  public class InCSharpProjectFile : ITemplateScopePoint
  {
    private static readonly Guid DefaultUid = new Guid("5c4c3d1f-0a36-4a8c-9a53-8b2e6f1d7c20");

    public Guid UID => GetDefaultUID();
    public Guid GetDefaultUID() => DefaultUid;
    public string PresentableShortName => "C# files";

    public override string ToString() => PresentableShortName;
  }
}
