// Stand-in for the vendor platform's map of the issues of one kind (errors or warnings) that the
// solution-wide analysis keeps, by file; an ignored issue counts only where ignored ones are asked for.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Psi.Pointers;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public sealed class IssueMap
  {
    private readonly Dictionary<SourceFilePtr, List<IssuePointer>> myIssues = new Dictionary<SourceFilePtr, List<IssuePointer>>();

    /// <summary>Fires with the file whose issues changed.</summary>
    public ISignal<SourceFilePtr?> Changed { get; } = new Signal<SourceFilePtr?>();

    public void SetIssues(SourceFilePtr file, IEnumerable<IssuePointer> issues)
    {
      lock (myIssues) myIssues[file] = issues.ToList();
      Changed.Fire(file);
    }

    public IEnumerable<IssuePointer> GetIssues(SourceFilePtr file, bool includeIgnored)
    {
      lock (myIssues)
        return myIssues.TryGetValue(file, out var issues) ? issues.Where(i => includeIgnored || !i.Ignored).ToList() : new List<IssuePointer>();
    }

    public int GetIssueCount(SourceFilePtr file, bool includeIgnored) => GetIssues(file, includeIgnored).Count();

    public int GetIssueCount(bool includeIgnored)
    {
      lock (myIssues) return myIssues.Values.Sum(issues => issues.Count(i => includeIgnored || !i.Ignored));
    }

    public IEnumerable<SourceFilePtr> GetFilesWithIssues(bool includeIgnored)
    {
      lock (myIssues) return myIssues.Where(pair => pair.Value.Any(i => includeIgnored || !i.Ignored)).Select(pair => pair.Key).ToList();
    }

    public bool IsEmpty(bool includeIgnored) => GetIssueCount(includeIgnored) == 0;
  }
}
