// Stand-in for the vendor platform's SharedMutexCookie: holds a mutex that the processes of this
// machine share for a path, until the cookie is disposed or the lifetime ends.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.Util
{
  public sealed class SharedMutexCookie : IDisposable
  {
    private readonly Mutex myMutex;

    private SharedMutexCookie(Mutex mutex) => myMutex = mutex;

    /// <summary>Waits for the mutex of the path (its name made of the path's hash) while the lifetime is alive.</summary>
    public static SharedMutexCookie Create(Lifetime lifetime, FileSystemPath path)
    {
      var name = "Global\\" + Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(path.FullPath.ToUpperInvariant())));
      var mutex = new Mutex(false, name);
      try
      {
        while (!mutex.WaitOne(TimeSpan.FromMilliseconds(100)))
          lifetime.ThrowIfNotAlive();
      }
      catch (AbandonedMutexException)
      {
        // Its last holder ended without releasing it: it is held now.
      }
      return new SharedMutexCookie(mutex);
    }

    public void Dispose()
    {
      myMutex.ReleaseMutex();
      myMutex.Dispose();
    }
  }
}
