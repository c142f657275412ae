// Stand-in for the vendor platform's UriValidator: checks that a text is an absolute URI (a file's
// path is one); the error, or null.
using System;

namespace JetBrains.Application.UI.Controls
{
  public class UriValidator
  {
    public string Check(string text) => Uri.TryCreate(text, UriKind.Absolute, out _) ? null : "Not an absolute URI: " + text;
  }
}
