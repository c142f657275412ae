// Stand-in for the vendor platform's CollectCodeParams: lines of a file whose code the AI assistant is given.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  public class CollectCodeParams
  {
    public CollectCodeParams(IFile file, IEnumerable<int> lines)
    {
      File = file;
      Lines = lines.Select(line => (Int32<DocLine>)line).ToList();
    }

    public IFile File { get; }
    /// <summary>The lines, from 0.</summary>
    public IList<Int32<DocLine>> Lines { get; }
  }
}
