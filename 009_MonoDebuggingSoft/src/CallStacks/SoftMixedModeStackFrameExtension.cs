/*
 * Builds a frame extension holding a method's name in the runtime's own format. The method mirror
 * is converted into the lightweight metadata model and then formatted, and the resulting string is
 * wrapped in an immutable record.
 */
using Mono.Debugging.Client.CallStacks;
using Mono.Debugger.Soft;
using Mono.Debugging.MetadataLite.API.Formatting;
using Mono.Debugging.Soft.MetadataLite;

namespace Mono.Debugging.Soft.CallStacks
{
  public record SoftMixedModeStackFrameExtension(string MethodNameInMonoRuntimeStyle) : IStackFrameExtension;

  public static class SoftMixedModeUtils
  {
    public static SoftMixedModeStackFrameExtension CreateStackFrameExtension(MethodMirror methodMirror) =>
      new(GetMethodNameInMonoRuntimeStyle(methodMirror));

    private static string GetMethodNameInMonoRuntimeStyle(MethodMirror methodMirror)
    {
      return SoftMetadataLite.MirrorsToLite.ToLite(methodMirror).FormatMonoCLR();
    }
  }
}
