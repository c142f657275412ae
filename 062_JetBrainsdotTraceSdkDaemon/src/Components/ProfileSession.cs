/*
 * Wraps one cached snapshot entry as a disposable handle. Profile returns the entry's profile and
 * throws ObjectDisposedException once the entry has been cleared.
 */
using System;

namespace JetBrains.dotTrace.SdkDaemon.Components
{
    internal sealed class ProfileSession : IDisposable
    {
        private SnapshotCache.Entry myEntry;
        private readonly Action<SnapshotCache.Entry> myRelease;

        public JetBrains.DotTrace.Sdk.IProfile Profile
        {
            get
            {
                var s = myEntry?.Profile;
                if (s == null)
                    throw new ObjectDisposedException(nameof(ProfileSession));
                return s;
            }
        }

        internal ProfileSession(SnapshotCache.Entry entry, Action<SnapshotCache.Entry> release)
        {
            myEntry = entry;
            myRelease = release;
        }

        public void Dispose()
        {
            // clear reference first to avoid use-after-dispose via Profile property
            var e = System.Threading.Interlocked.Exchange(ref myEntry, null);
            if (e != null)
                myRelease(e); // stamps LastAccessUtc, releases per-snapshot lock
        }
    }
}
