// Stand-in for the vendor platform's ContentModelFork: a private copy of the content model for one
// thread, in which an analysis sees its own edits. The code model's stand-in keeps one version of
// the content, so the fork of the current thread reads the same content and ends when disposed.
using System;
using JetBrains.Application.Threading;

namespace JetBrains.Application.ContentModel
{
  public sealed class ContentModelFork : IDisposable
  {
    [ThreadStatic] private static ContentModelFork ourCurrent;

    private readonly ContentModelFork myOuter;

    private ContentModelFork(string name)
    {
      Name = name;
      myOuter = ourCurrent;
      ourCurrent = this;
    }

    public string Name { get; }

    /// <summary>A fork for the current thread that lasts until it is disposed.</summary>
    public static ContentModelFork CreateTemporaryForkForCurrentThread(string name, IShellLocks locks) => new ContentModelFork(name);

    public void Dispose() => ourCurrent = myOuter;
  }
}
