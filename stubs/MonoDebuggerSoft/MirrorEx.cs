// Stand-in for what the IDE's build of the soft-debugger client library adds to the library as
// Debian ships it: a mirror's protocol id, which that build makes public.
using System.Reflection;

namespace Mono.Debugger.Soft
{
  public static class MirrorEx
  {
    private static readonly PropertyInfo ourId = typeof(Mirror).GetProperty("Id", BindingFlags.Instance | BindingFlags.NonPublic);

    extension(Mirror mirror)
    {
      /// <summary>The id the wire protocol names the mirrored object by (unique per kind of mirror).</summary>
      public long Id => (long)ourId.GetValue(mirror);
    }
  }
}
