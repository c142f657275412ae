using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.Utils
{
  /// <summary>The C# compiler's names of local functions: "&lt;Owner&gt;g__Name|MethodOrdinal_FunctionOrdinal".</summary>
  public static class LocalFunctionMetadataUtil
  {
    private const string LocalFunctionMarker = ">g__";

    public static bool IsLocalFunction([NotNull] IMetadataMethod method) =>
      method.Name.StartsWith("<", StringComparison.Ordinal) && method.Name.IndexOf(LocalFunctionMarker, StringComparison.Ordinal) > 1;

    [NotNull]
    public static string ExtractOwnerMethodName([NotNull] string localFunctionName) =>
      localFunctionName.Substring(1, localFunctionName.IndexOf(LocalFunctionMarker, StringComparison.Ordinal) - 1);

    /// <summary>The name the local function has in the source.</summary>
    [NotNull]
    public static string ExtractLocalFunctionName([NotNull] string localFunctionName)
    {
      var start = localFunctionName.IndexOf(LocalFunctionMarker, StringComparison.Ordinal) + LocalFunctionMarker.Length;
      var end = localFunctionName.IndexOf('|', start);
      return end < 0 ? localFunctionName.Substring(start) : localFunctionName.Substring(start, end - start);
    }

    /// <summary>The count of the parameters the source declares: the compiler passes the owner's captured state after them, by reference to its display classes.</summary>
    public static int GetLocalFunctionOwnParametersCount([NotNull] IMetadataMethod method) =>
      method.Parameters.TakeWhile(x => !(x.Type is IMetadataReferenceType { Type: IMetadataClassType closure } &&
                                         closure.Type.FullyQualifiedName.Contains("<>c__DisplayClass"))).Count();
  }
}
