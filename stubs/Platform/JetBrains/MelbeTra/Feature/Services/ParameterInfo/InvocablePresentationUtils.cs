// Stand-in for the vendor platform's InvocablePresentationUtils: presents a candidate's signature
// from its parameters, with the active one bold; the stand-in code model has no documentation, so
// a signature or parameter has no description.
using System.Collections.Generic;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public static class InvocablePresentationUtils
  {
    public static RichText GetDecoratedSignatureText(ICandidate candidate, string[] namedArguments,
      ParameterInfoSettings settings, int currentParameterIndex, out TextRange[] parameterOffsets, out bool extensionMethodInfo)
    {
      candidate.GetParametersInfo(out var parameters, out _);
      var text = new RichText("(");
      var offsets = new List<TextRange>();
      for (var i = 0; i < parameters.Length; i++)
      {
        if (i > 0) text.Append(", ", TextStyle.Default);
        var start = text.Text.Length;
        text.Append(parameters[i], i == currentParameterIndex ? new TextStyle(JetFontStyles.Bold) : TextStyle.Default);
        offsets.Add(new TextRange(start, text.Text.Length));
      }

      text.Append(")", TextStyle.Default);
      parameterOffsets = offsets.ToArray();
      extensionMethodInfo = false;
      return text;
    }

    public static RichTextBlock GetSignatureDescription(ICandidate candidate, ParameterInfoSettings settings) => null;

    public static RichTextBlock GetActiveParameterDescription(ICandidate candidate, string[] parameters,
      int currentParameterIndex, TextRange[] parameterOffsets, bool extensionMethodInfo) => null;
  }
}
