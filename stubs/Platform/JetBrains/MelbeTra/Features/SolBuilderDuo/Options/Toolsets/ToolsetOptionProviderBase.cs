// Stand-in for the vendor platform's ToolsetOptionProviderBase: the choice of a toolset in the
// toolset options: the toolsets offered, a custom one, and the one chosen.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets
{
  public abstract class ToolsetOptionProviderBase
  {
    protected ToolsetOptionProviderBase(Lifetime lifetime, string label) => Label = label;

    public string Label { get; }
    public List<ToolsetOptionValue> AllPossibleValues { get; } = new();
    public IProperty<ToolsetOptionValue> Custom { get; } = new Property<ToolsetOptionValue>("ToolsetOption.Custom");
    public IProperty<ToolsetOptionValue> Current { get; } = new Property<ToolsetOptionValue>("ToolsetOption.Current");

    /// <summary>The custom toolset of the path the user gave (none given: not set).</summary>
    public abstract ToolsetOptionValue GetCustomToolset(FileSystemPath value = null);
  }
}
