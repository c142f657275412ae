/*
 * Adds an extension that reads a debugger value reference as a task. It resolves the reference to
 * its object using the fetch options, then wraps that object in a task decorator built with the
 * same options.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Win32.Values.TasksView
{
  public static class CorTaskReferenceEx
  {
    /// <summary>The referenced object (a task) read as a task.</summary>
    [NotNull]
    public static TaskDecorator<ICorValue> AsTask([NotNull] this IValueReference<ICorValue> reference, [NotNull] IValueFetchOptions options) =>
      TaskDecorator<ICorValue>.Create(reference.AsObjectSafe(options), options);
  }
}
