/*
 * Reads Android keystore entries from a directory on a low-priority task queued as soon as the
 * object is created. Callers can poll IsKeystoreLoadCompleted, or call GetEntries, which blocks
 * until the task finishes and then returns the entries the task stored in the field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Threading.Tasks;
using JetBrains.Util.Util;
using static JetBrains.Util.EmptyAction;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
    internal class AsyncKeystore
    {
        private readonly Task myTask;
        private IReadOnlyCollection<AndroidKeystoreEntry> myAndroidKeystoreEntries;

        public static AsyncKeystore StartLoadKeystoreEntities(IShellLocks locks, Lifetime lifetime, FileSystemPath keystoreDirectory) =>
          new AsyncKeystore(locks, lifetime, keystoreDirectory);

        private AsyncKeystore(IShellLocks locks, Lifetime lifetime, FileSystemPath keystoreDirectory) =>
          myTask = locks.Tasks.Queue(lifetime, () => myAndroidKeystoreEntries = ReadAllEntitiesFromDirectory(keystoreDirectory), TaskPriority.Low);

        public bool IsKeystoreLoadCompleted => myTask.IsCompleted;

        public IReadOnlyCollection<AndroidKeystoreEntry> GetEntries()
        {
            // Blocks the caller until loading ends. Task.Wait rethrows a failure from the load
            // instead of returning entries.
            myTask.Wait();

            return myAndroidKeystoreEntries;
        }

        private static IReadOnlyCollection<AndroidKeystoreEntry> ReadAllEntitiesFromDirectory(FileSystemPath keystoreDirectory)
        {
            // A relative or missing directory yields an empty collection rather than an error.
            if (!keystoreDirectory.IsAbsolute || !keystoreDirectory.ExistsDirectory)
                return EmptyList<AndroidKeystoreEntry>.Instance;

            var result = new List<AndroidKeystoreEntry>();
            // Only *.keystore files directly in the directory are read, and the entries from all
            // of them are concatenated into one list.
            foreach (var keystorePath in keystoreDirectory.GetChildFiles(mask: "*.keystore"))
                result.AddRange(AndroidPackingTools.ReadKeystore(keystorePath));
            return result;
        }
    }
}
