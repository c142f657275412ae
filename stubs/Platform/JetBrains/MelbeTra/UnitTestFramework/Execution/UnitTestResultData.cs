// Stand-in for the vendor platform's UnitTestResultData: the output and exceptions of a test in a session.
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public sealed class UnitTestResultData
  {
    private readonly List<string> myOutput = new List<string>();
    private readonly List<UnitTestResultException> myExceptions = new List<UnitTestResultException>();

    public UnitTestResultData(Guid sessionId, Int32<IUnitTestElement> elementId)
    {
      SessionId = sessionId;
      ElementId = elementId;
    }

    public Guid SessionId { get; }
    public Int32<IUnitTestElement> ElementId { get; }

    public int OutputChunksCount { get { lock (myOutput) return myOutput.Count; } }
    public int ExceptionCount { get { lock (myExceptions) return myExceptions.Count; } }

    public string GetOutputChunk(int index) { lock (myOutput) return myOutput[index]; }
    public UnitTestResultException GetExceptionInfo(int index) { lock (myExceptions) return myExceptions[index]; }

    public void AddOutput(string chunk) { lock (myOutput) myOutput.Add(chunk); }
    public void AddException(UnitTestResultException exception) { lock (myExceptions) myExceptions.Add(exception); }

    public static int GetLineCount(string text) => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length;
  }
}
