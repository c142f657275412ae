using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.Utils
{
  /// <summary>The C# compiler's names of lambda methods: "&lt;Owner&gt;b__MethodOrdinal_LambdaOrdinal" (older compilers: "&lt;Owner&gt;b__Ordinal").</summary>
  public static class LambdaMetadataUtil
  {
    private const string LambdaMarker = ">b__";

    public static bool IsLambda([NotNull] IMetadataMethod method) =>
      method.Name.StartsWith("<", StringComparison.Ordinal) && method.Name.IndexOf(LambdaMarker, StringComparison.Ordinal) > 1;

    /// <summary>The name of the method the lambda is written in.</summary>
    [NotNull]
    public static string ExtractOwnerMethodName([NotNull] string lambdaName) => lambdaName.Substring(1, lambdaName.IndexOf(LambdaMarker, StringComparison.Ordinal) - 1);

    /// <summary>The lambda's ordinal in its owner; null when the name has none.</summary>
    public static int? ExtractLambdaOrdinal([NotNull] string lambdaName)
    {
      var suffix = lambdaName.Substring(lambdaName.IndexOf(LambdaMarker, StringComparison.Ordinal) + LambdaMarker.Length);
      return int.TryParse(suffix.Substring(suffix.LastIndexOf('_') + 1), out var ordinal) ? ordinal : null;
    }
  }
}
