// Stand-in for the vendor platform's ResxEditorResourceAggregatedResourceFileKey: a resource file with
// its cultures' files, known by the location of its neutral file.
using System;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public sealed class ResxEditorResourceAggregatedResourceFileKey : IEquatable<ResxEditorResourceAggregatedResourceFileKey>
  {
    public ResxEditorResourceAggregatedResourceFileKey(IPsiSourceFile sourceFile) => Location = sourceFile.GetLocation();

    public VirtualFileSystemPath Location { get; }

    public bool Equals(ResxEditorResourceAggregatedResourceFileKey other) => other != null && Equals(Location, other.Location);
    public override bool Equals(object obj) => Equals(obj as ResxEditorResourceAggregatedResourceFileKey);
    public override int GetHashCode() => Location?.GetHashCode() ?? 0;
    public override string ToString() => Location?.FullPath;
  }
}
