// Stand-in for the vendor platform's ValidationAggregator: the validators of a text, one after
// the other; the first error found is the text's error.
using System;
using System.Collections.Generic;

namespace JetBrains.Application.UI.Controls
{
  public class ValidationAggregator
  {
    private readonly IReadOnlyList<Func<string, string>> myValidators;

    public ValidationAggregator(IReadOnlyList<Func<string, string>> validators) => myValidators = validators;

    /// <summary>The first validator's error for the text, null when none finds one.</summary>
    public string GetError(string text)
    {
      foreach (var validator in myValidators)
      {
        var error = validator(text);
        if (!string.IsNullOrEmpty(error)) return error;
      }
      return null;
    }
  }
}
