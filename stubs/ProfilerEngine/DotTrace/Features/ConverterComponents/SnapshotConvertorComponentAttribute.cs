// Stand-in for the profiling engine's SnapshotConvertorComponentAttribute: a component of the
// container that converts an opened snapshot.
using JetBrains.Application.Parts;
using JetBrains.Application;
using JetBrains.Application.Components;

namespace JetBrains.DotTrace.Features.ConverterComponents
{
  public sealed class SnapshotConvertorComponentAttribute : ComponentAttribute
  {
    public SnapshotConvertorComponentAttribute(Instantiation instantiation = Instantiation.DemandAnyThreadSafe) : base(instantiation) { }
  }
}
