// Stand-in for the vendor platform's IAsyncCommitClient: work that the background commit of the documents runs before it commits.
using System;

namespace JetBrains.MelbeTra.Psi
{
  public interface IAsyncCommitClient
  {
    Action BeforeCommit();
  }
}
