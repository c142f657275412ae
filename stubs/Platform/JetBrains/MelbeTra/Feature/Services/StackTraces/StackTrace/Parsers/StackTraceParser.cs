// Stand-in for the vendor platform's StackTraceParser: splits the text of a stack trace into its
// nodes, line by line. A frame line ("at Ns.Type.Method(Type p, ...) [...] in path:line N", or
// "in path:N") gives the method's qualified name with its type arguments and parameters and the
// path with its line; a line that starts with a qualified name followed by ':' or ending there (an
// exception type, "--->" or "Unhandled exception." before it) gives that name; the rest is text.
// With ResolveIdentifiers the names are resolved in the solution's code model.
using JetBrains.IDE.StackTrace;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Parsers
{
  public class StackTraceParser
  {
    private static readonly Regex ourFrame = new Regex(@"^\s*at\s+");
    private static readonly Regex ourLocation = new Regex(@"\G(\s*\[0x[0-9a-fA-F]+\])?\s+in\s+(?<path>.+?):(line\s+)?(?<line>\d+)(?:[:,](?<column>\d+))?\)?\s*$");
    private static readonly Regex ourException = new Regex(@"^\s*(-+>\s*|Unhandled [Ee]xception\.\s*)?(?<name>[A-Za-z_][\w`]*([.+][A-Za-z_][\w`]*)+)(?=\s*:|\s*$)");

    private readonly string myText;
    private readonly ISolution mySolution;
    private readonly StackTracePathResolverCache myCache;
    private readonly StackTraceProcessingOptions myOptions;

    /// <summary>
    /// This stub ignores the state and never reads the cache, so file paths are not resolved to
    /// files of the solution, unlike the platform's parser.
    /// </summary>
    public StackTraceParser(string text, ISolution solution, StackTracePathResolverCache cache, StackTraceOptions.State state, StackTraceProcessingOptions options)
    {
      myText = text;
      mySolution = solution;
      myCache = cache;
      myOptions = options;
    }

    public CompositeNode Parse(int start, int end)
    {
      var root = new CompositeNode(new TextRange(start, end));
      var textStart = start;
      var lineStart = start;
      while (lineStart < end)
      {
        var lineEnd = myText.IndexOf('\n', lineStart, end - lineStart);
        if (lineEnd < 0) lineEnd = end;
        var contentEnd = lineEnd > lineStart && myText[lineEnd - 1] == '\r' ? lineEnd - 1 : lineEnd;
        foreach (var node in ParseLine(lineStart, contentEnd))
        {
          if (node.Range.StartOffset > textStart) root.Add(new TextNode(new TextRange(textStart, node.Range.StartOffset)));
          root.Add(node);
          textStart = node.Range.EndOffset;
        }
        lineStart = lineEnd + 1;
      }
      if (textStart < end) root.Add(new TextNode(new TextRange(textStart, end)));
      if ((myOptions & StackTraceProcessingOptions.ResolveIdentifiers) != 0)
        foreach (var node in root.Nodes)
          if (node is IdentifierNode identifier) StackTraceResolveHelper.ResolveCandidates(identifier, mySolution);
      return root;
    }

    private IEnumerable<StackTraceNode> ParseLine(int start, int end)
    {
      var line = myText.Substring(start, end - start);
      var frame = ourFrame.Match(line);
      if (frame.Success)
      {
        var position = frame.Length;
        var method = ParseName(line, ref position, start, true);
        if (method == null) yield break;
        yield return method;
        var location = ourLocation.Match(line, position);
        if (!location.Success) yield break;
        var path = location.Groups["path"];
        var column = location.Groups["column"].Success ? int.Parse(location.Groups["column"].Value) : 0;
        var pathEnd = location.Groups["line"].Index + location.Groups["line"].Length + (location.Groups["column"].Success ? location.Groups["column"].Length + 1 : 0);
        yield return new PathNode(new TextRange(start + path.Index, start + pathEnd), path.Value, int.Parse(location.Groups["line"].Value), column);
        yield break;
      }
      var exception = ourException.Match(line);
      if (exception.Success)
      {
        var position = exception.Groups["name"].Index;
        var name = ParseName(line, ref position, start, false);
        if (name != null) yield return name;
      }
    }

    /// <summary>Reads a qualified name at the position: its parts (split at '.' and '+', but not inside
    /// brackets), the type arguments in [..] of the last part and, for a method, the parameter list.</summary>
    private IdentifierNode ParseName(string line, ref int position, int offset, bool method)
    {
      IdentifierNode current = null;
      while (position < line.Length)
      {
        var partStart = position;
        // ".ctor" and ".cctor" keep their dot.
        if (line[position] == '.' && current != null) position++;
        while (position < line.Length && IsNameChar(line[position])) position++;
        if (position == partStart) break;
        current = new IdentifierNode(new TextRange(offset + partStart, offset + position), line.Substring(partStart, position - partStart), current);
        if (position < line.Length && line[position] == '[')
        {
          var close = MatchingClose(line, position, '[', ']');
          if (close < 0) break;
          foreach (var (argStart, argEnd) in SplitTopLevel(line, position + 1, close))
          {
            var argPosition = argStart;
            while (argPosition < argEnd && line[argPosition] == '[') argPosition++;
            var argument = ParseName(line, ref argPosition, offset, false);
            if (argument != null) { argument.Parent = current; current.TypeParameters.Add(argument); }
          }
          position = close + 1;
        }
        if (position < line.Length && (line[position] == '.' || line[position] == '+') && position + 1 < line.Length && (IsNameChar(line[position + 1]) || line[position + 1] == '.'))
        {
          position++;
          continue;
        }
        break;
      }
      if (current == null || !method) return current;
      var open = position;
      while (open < line.Length && line[open] == ' ') open++;
      if (open >= line.Length || line[open] != '(') return current;
      var end = MatchingClose(line, open, '(', ')');
      if (end < 0) return current;
      current.ParameterList = new List<ParameterNode>();
      foreach (var (paramStart, paramEnd) in SplitTopLevel(line, open + 1, end))
      {
        var typePosition = paramStart;
        var type = ParseName(line, ref typePosition, offset, false);
        if (type == null) continue;
        while (typePosition < paramEnd && "[]&*".IndexOf(line[typePosition]) >= 0) typePosition++;
        var name = line.Substring(typePosition, paramEnd - typePosition).Trim();
        var parameter = new ParameterNode(new TextRange(offset + paramStart, offset + paramEnd), type, name) { Parent = current };
        current.ParameterList.Add(parameter);
      }
      position = end + 1;
      current.RangeOfArea = new TextRange(current.RangeOfArea.StartOffset, offset + position);
      return current;
    }

    private static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '`' || c == '<' || c == '>' || c == '$' || c == '|';

    private static int MatchingClose(string line, int open, char opening, char closing)
    {
      var depth = 0;
      for (var i = open; i < line.Length; i++)
      {
        if (line[i] == opening) depth++;
        else if (line[i] == closing && --depth == 0) return i;
      }
      return -1;
    }

    /// <summary>The trimmed pieces between the commas of the range that are not inside brackets.</summary>
    private static IEnumerable<(int, int)> SplitTopLevel(string line, int start, int end)
    {
      var depth = 0;
      var pieceStart = start;
      for (var i = start; i <= end; i++)
      {
        if (i < end && (line[i] == '[' || line[i] == '(')) depth++;
        else if (i < end && (line[i] == ']' || line[i] == ')')) depth--;
        else if (i == end || line[i] == ',' && depth == 0)
        {
          var s = pieceStart;
          var e = i;
          while (s < e && char.IsWhiteSpace(line[s])) s++;
          while (e > s && char.IsWhiteSpace(line[e - 1])) e--;
          if (e > s) yield return (s, e);
          pieceStart = i + 1;
        }
      }
    }
  }
}
