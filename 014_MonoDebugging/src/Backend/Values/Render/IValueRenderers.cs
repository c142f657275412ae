using System;
using System.Collections.Generic;
using System.Threading;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;

namespace Mono.Debugging.Backend.Values.Render
{
  /// <summary>The session's renderers of values of the runtime's value type: how values, their children and failures show.</summary>
  public interface IValueRenderers<TValue>
  {
    /// <summary>A value that stands for a failure to get a value: it shows the exception under the name.</summary>
    [NotNull] IValueEntity GetValueStubForException([NotNull] Exception exception, [NotNull] string name, [NotNull] IStackFrame frame);

    /// <summary>The children of a value of the role and type (see <see cref="ChildrenRenderers.ChildrenRenderersUtil.RenderChildren{TValue}"/>).</summary>
    [NotNull] IEnumerable<IValueEntity> GetChildren([NotNull] IValueRole role, [NotNull] IMetadataTypeLite instanceType,
      [NotNull] IPresentationOptions options, CancellationToken token);
  }
}
