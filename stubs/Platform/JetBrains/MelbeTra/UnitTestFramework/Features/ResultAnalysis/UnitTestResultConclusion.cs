// Stand-in for the vendor platform's UnitTestResultConclusion: a conclusion about a result (errors first, then warnings, then information).
using System;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.ResultAnalysis
{
  public sealed class UnitTestResultConclusion : IComparable<UnitTestResultConclusion>
  {
    private readonly int mySeverity;

    private UnitTestResultConclusion(int severity, string message)
    {
      mySeverity = severity;
      Message = message;
    }

    public string Message { get; }

    public static UnitTestResultConclusion CreateError(string message) => new UnitTestResultConclusion(0, message);
    public static UnitTestResultConclusion CreateWarning(string message) => new UnitTestResultConclusion(1, message);
    public static UnitTestResultConclusion CreateInfo(string message) => new UnitTestResultConclusion(2, message);

    public int CompareTo(UnitTestResultConclusion other) => mySeverity.CompareTo(other.mySeverity);
  }
}
