// Stand-in for the F# formatter's host process, which is outside code and not rebuilt. The IDE
// plug-in starts it with the loopback port it listens on (`FantomasHost <port>`); it connects,
// serves the formatter protocol (part 084's model, the host's side) and ends when the plug-in
// fires Exit. Its formatter is plain: it does not parse F#, it only drops the trailing blanks of
// each line and joins the lines with the plug-in's newline text (for a selection, the lines of
// its range).
using System;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Server;
using JetBrains.Rd;
using JetBrains.Rd.Impl;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length != 1 || !int.TryParse(args[0], out var port))
    {
      Console.Error.WriteLine("Usage: FantomasHost <port>");
      return 2;
    }

    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    SingleThreadScheduler.RunInCurrentStackframe(lifetime, "Formatter host", scheduler =>
    {
      var wire = new SocketWire.Client(lifetime, scheduler, port, "Formatter host");
      var protocol = new Protocol("Formatter host", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      var model = new RdFantomasModel(lifetime, protocol);
      model.FormatDocument.SetSync(request => Format(Lines(request.Source), request.NewLineText));
      model.FormatSelection.SetSync(request =>
        Format(Lines(request.Source).Skip(request.Range.StartLine - 1).Take(request.Range.EndLine - request.Range.StartLine + 1), request.NewLineText));
      model.Exit.Advise(lifetime, _ => definition.Terminate());
    });
    return 0;
  }

  private static string[] Lines(string source) => source.Replace("\r\n", "\n").Split('\n');

  private static string Format(System.Collections.Generic.IEnumerable<string> lines, string newLineText) =>
    string.Join(newLineText, lines.Select(line => line.TrimEnd(' ', '\t')));
}
