/*
 * Models a protocol event with no fields. Read and Write move no bytes, so every instance is equal
 * to every other and all share hash 0.
 */
#pragma warning disable 1591
namespace JetBrains.Rider.Model.Godot.FrontendBackend
{
  using System;
  using JetBrains.Rd;
  using JetBrains.Rd.Base;
  using JetBrains.Rd.Util;

  /// <summary>An output event of the test runner.</summary>
  public sealed class TestRunnerOutputEvent : IPrintable, IEquatable<TestRunnerOutputEvent>
  {
    public static CtxReadDelegate<TestRunnerOutputEvent> Read = (ctx, reader) => new TestRunnerOutputEvent();
    public static CtxWriteDelegate<TestRunnerOutputEvent> Write = (ctx, writer, value) => { };
    public override bool Equals(object obj) => Equals(obj as TestRunnerOutputEvent);
    /// <summary>
    /// Any non-null instance counts as equal, since there is no data to compare.
    /// </summary>
    public bool Equals(TestRunnerOutputEvent other) => other != null;
    public override int GetHashCode() => 0;
    public void Print(PrettyPrinter printer) => printer.Print("TestRunnerOutputEvent");
    public override string ToString() => "TestRunnerOutputEvent";
  }
}
