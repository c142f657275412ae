// Stand-in for the vendor platform's IEditorConfigPropertyInfo: an EditorConfig property, the
// settings entries it is written from, and the type and values it takes.
using System.Collections.Generic;
using JetBrains.Application.Settings.Calculated.Implementation;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.EditorConfig
{
  public interface IEditorConfigPropertyInfo
  {
    string Alias { get; }
    string Description { get; }
    int Priority { get; }
    bool HideThisProperty { get; }
    bool IsGeneralized { get; }
    bool HasMelbetraPrefix { get; }
    IReadOnlyList<Pair<IStoredScalarSetting, string>> Entries { get; }
    EditorConfigValueTypeInfo ValueTypeInfo { get; }
  }
}
