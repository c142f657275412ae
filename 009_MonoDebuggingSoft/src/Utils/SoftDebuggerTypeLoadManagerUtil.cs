/*
 * Turns a single breakpoint or catchpoint into a type-load filter and pushes it to the type-load
 * manager. UpdateTypeLoadFilter creates a fresh builder, lets ProcessBreakEvent add a source file
 * or a type name, then builds the filter and passes it to UpdateTypeLoadFilters.
 */
using JetBrains.Annotations;
using Mono.Debugging.Client;
using Mono.Debugging.Soft.TypeLoadHelp;

namespace Mono.Debugging.Soft.Utils
{
  public static class SoftDebuggerTypeLoadManagerUtil
  {
    public static void UpdateTypeLoadFilter
    (
      [NotNull] this SoftDebuggerTypeLoadManager manager,
      [NotNull] BreakEvent breakEvent
    )
    {
      var builder =
        manager
          .CreateFilterBuilder();

      builder
        .ProcessBreakEvent(breakEvent);

      manager
        .UpdateTypeLoadFilters(
          builder.Build()
        );
    }


    /// <summary>
    /// Returns the same builder so calls can be chained. A line breakpoint adds the short name of
    /// its file. Catchpoints and method breakpoints add a type name only when ForGenericType
    /// reports false. Any other event leaves the builder untouched.
    /// </summary>
    public static TypeLoadFilterBuilder ProcessBreakEvent
    (
      [NotNull] this TypeLoadFilterBuilder builder,
      [NotNull] BreakEvent breakEvent
    )
    {
      switch (breakEvent)
      {
        case LineBreakpoint lbp:
        {
          builder.WithSourceFile(
            lbp.FileName.ShortName.Name
          );
          break;
        }

        case Catchpoint cbp
          when !cbp.ForGenericType():
        {
          builder.WithTypeName(cbp.ExceptionName);
          break;
        }

        case MethodBreakpoint mbp
          when !mbp.ForGenericType():
        {
          builder.WithTypeName(mbp.ClrTypeName);
          break;
        }
      }

      return builder;
    }
  }
}
