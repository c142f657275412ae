/*
 * Holds a breakpoint's file, line and column as requested, plus adjusted values that can be set
 * internally and take precedence when read. It also holds an optional list of extra data objects,
 * created on the first PutData.
 */
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Util.Collections;
using Debugger.Common.PathResolution;

namespace Mono.Debugging.Client
{
  public class LineBreakpoint : Breakpoint
  {
    public bool IsSolutionFile{ get; }
    
    public bool IsMultiMethodBreakpoint { get; }

    public int OriginalColumn { get; private set; }

    public int Column
    {
      // -1 means no adjustment. Once one is set, Column returns it, while OriginalColumn still
      // keeps the requested value.
      get => myAdjustedColumn != -1 ? myAdjustedColumn : OriginalColumn;
      // Writing Column changes OriginalColumn, not the adjustment.
      private set => OriginalColumn = value;
    }

    public int Line
    {
      get => myAdjustedLine != -1 ? myAdjustedLine : myLine;
      private set => myLine = value;
    }

    public IUserDebugPath FileName { get; }

    /// <summary>
    /// When no data has been put, an empty collection is returned instead of null.
    /// </summary>
    public IEnumerable<IBreakpointAdditionalData> AdditionalData =>
      (ICollection<IBreakpointAdditionalData>)myAdditionalData ??
      EnumerableCollection<IBreakpointAdditionalData>.Empty;

    private int myAdjustedColumn = -1;
    private int myAdjustedLine = -1;
    
    private int myLine;
    private List<IBreakpointAdditionalData> myAdditionalData;

    public LineBreakpoint(Lifetime lifetime, IUserDebugPath fileName, int line, int column, bool isSolutionFile, bool isMultiMethodBreakpoint)
      : base(lifetime)
    {
      IsSolutionFile = isSolutionFile;
      FileName = fileName;
      Column = column;
      Line = line;
      IsMultiMethodBreakpoint = isMultiMethodBreakpoint;
      myAdditionalData = null;
    }

    /// <summary>
    /// Passing -1 clears the adjustment, so the requested column is reported again.
    /// </summary>
    internal void SetAdjustedColumn(int newColumn)
    {
      myAdjustedColumn = newColumn;
    }

    internal void SetAdjustedLine(int newLine)
    {
      myAdjustedLine = newLine;
    }

    public override string ToString()
    {
      return $"{FileName.Path}:{Line},{Column}";
    }

    /// <summary>
    /// The list is created on the first call. Duplicates are kept, in the order they were added.
    /// </summary>
    public void PutData(IBreakpointAdditionalData additionalData)
    {
      if (myAdditionalData == null)
      {
        myAdditionalData = new List<IBreakpointAdditionalData>();
      }

      myAdditionalData.Add(additionalData);
    }
  }
}
