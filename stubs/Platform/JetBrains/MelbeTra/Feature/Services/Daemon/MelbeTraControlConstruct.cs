// Stand-in for the vendor platform's MelbeTraControlConstruct: reads the comments that turn the analysis off or on
// ("MelbeTra disable ...", "MelbeTra restore ...").
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public static class MelbeTraControlConstruct
  {
    private const string Prefix = "MelbeTra ";

    public sealed class ControlConstruct
    {
      public ControlConstruct(bool isDisable, bool isRestore, IReadOnlyList<string> ids)
      {
        IsDisable = isDisable;
        IsRestore = isRestore;
        Ids = ids;
      }

      public bool IsDisable { get; }
      public bool IsRestore { get; }
      public IReadOnlyList<string> Ids { get; }
    }

    public static ControlConstruct ParseCommentText(string commentText)
    {
      var text = (commentText ?? "").Trim();
      if (!text.StartsWith(Prefix, StringComparison.Ordinal))
        return new ControlConstruct(false, false, Array.Empty<string>());
      var words = text.Substring(Prefix.Length).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
      var verb = words.Length > 0 ? words[0] : "";
      return new ControlConstruct(verb is "disable" or "disable once", verb == "restore", words.Skip(1).ToArray());
    }
  }
}
