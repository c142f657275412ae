/*
 * Binds breakpoints against a symbol document built in memory. Document, Point and Method
 * implement the symbol interfaces with just the data the resolver reads, and
 * ResolveBestMethodAndSequencePoints is called with a line, a column and whether to bind in every
 * method. A catchpoint case checks when BreakEventsUtil continues past an exception.
 */
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Debug;
using JetBrains.Util;
using Mono.Debugging.Client;
using Xunit;

// Where a line breakpoint binds in a document's methods, and when a catchpoint stops.
public sealed class BreakpointBindingTests
{
  /// <summary>
  /// A document at /src/Program.cs without a checksum; each test adds its methods through
  /// MethodList.
  /// </summary>
  private sealed class Document : IManagedSymbolDocument
  {
    public IManagedSymbolUrl Url { get; } = new SymbolUrl("/src/Program.cs");
    public DebugDataOrigin Origin => DebugDataOrigin.ManagedPdb;
    public byte[] Checksum => null;
    public List<IManagedSymbolMethod> MethodList { get; } = new();
    public IReadOnlyList<IManagedSymbolMethod> Methods => MethodList;
  }

  /// <summary>
  /// A sequence point at an IL offset, with its start and end line and column. IsHidden marks a
  /// point that binding must skip.
  /// </summary>
  private sealed record Point(IManagedSymbolDocument Document, int Offset, int StartLine, int StartColumn, int EndLine, int EndColumn, bool IsHidden = false)
    : IManagedSequencePoint;

  /// <summary>
  /// A method known only by its token, with one document and the given sequence points; it has no
  /// hoisted-local scopes.
  /// </summary>
  private sealed class Method : IManagedSymbolMethod
  {
    public Method(uint token, IManagedSymbolDocument document, params IManagedSequencePoint[] points)
    {
      Token = token;
      Documents = new[] { document };
      SequencePoints = points;
    }

    public JetBrains.Metadata.Reader.Impl.CustomDebugInformation.StateMachineHoistedLocalScopes StateMachineHoistedLocalScopes => null;

    public uint Token { get; }
    public IReadOnlyList<IManagedSymbolDocument> Documents { get; }
    public IReadOnlyList<IManagedSequencePoint> SequencePoints { get; }
  }

  private static (Document, Method outer, Method lambda) LambdaInStatement()
  {
    var document = new Document();
    // Line 10: "var f = items.Select(x => x * 2);" The lambda's body is a method of its own.
    var outer = new Method(0x06000001, document, new Point(document, 0, 10, 9, 10, 43), new Point(document, 12, 11, 9, 11, 20));
    var lambda = new Method(0x06000002, document, new Point(document, 0, 10, 36, 10, 41));
    document.MethodList.AddRange(new[] { outer, lambda });
    return (document, outer, lambda);
  }

  [Fact]
  public void ALineBreakpointBindsInTheInnermostMethodOfItsLineUnlessItIsForEveryMethod()
  {
    var (document, outer, lambda) = LambdaInStatement();

    var single = document.ResolveBestMethodAndSequencePoints(10, 0, false).ToList();
    var every = document.ResolveBestMethodAndSequencePoints(10, 0, true).ToList();
    var atStatement = document.ResolveBestMethodAndSequencePoints(10, 12, false).ToList();

    Assert.Equal(lambda, Assert.Single(single).Item1);
    Assert.Equal(new[] { outer.Token, lambda.Token }, every.Select(x => x.Item1.Token).OrderBy(x => x));
    // A column outside the lambda's span picks the statement.
    Assert.Equal(outer, Assert.Single(atStatement).Item1);
  }

  [Fact]
  public void ALineWithoutCodeBindsAtTheNextLineWithCodeAndHiddenPointsAreSkipped()
  {
    var document = new Document();
    var method = new Method(0x06000003, document, new Point(document, 0, 5, 5, 5, 6, IsHidden: true), new Point(document, 2, 7, 9, 7, 30));
    document.MethodList.Add(method);

    var bound = Assert.Single(document.ResolveBestMethodAndSequencePoints(6, 0, false));

    Assert.Equal(method, bound.Item1);
    Assert.Equal(2, Assert.Single(bound.Item2).Offset);
  }

  [Fact]
  public void ACatchpointStopsOnlyWhereItBreaksForTheCodeTheExceptionIsThrownIn()
  {
    using var lifetime = new LifetimeDefinition();
    // The catchpoint is set not to break for exceptions thrown in external code.
    var catchpoint = new Catchpoint(lifetime.Lifetime, "System.InvalidOperationException", false) { BreakIfThrownInExternalCode = false };
    var logger = JetBrains.Util.Logging.Logger.GetLogger<BreakpointBindingTests>();

    // Only the second argument differs between the two calls: with true the catchpoint stops, with
    // false it continues.
    Assert.False(BreakEventsUtil.ShouldContinueOnCatchpoint(catchpoint, true, logger, null, null, null));
    Assert.True(BreakEventsUtil.ShouldContinueOnCatchpoint(catchpoint, false, logger, null, null, null));
  }
}
