/*
 * Keeps the list of recent profiler snapshots in a live settings model file, with one indexed
 * entry per snapshot keyed by the full path of its index file and GUID-indexed module entries
 * nested under that key. Adding goes through ReadAndAddSnapshot, which reads the snapshot info,
 * writes the entries and flushes. Reading turns entries into RecentSnapshot objects on the main
 * thread. Their name, favourite, last-access and visibility properties come from the stored entry,
 * while existence, write-lock and size are measured on disk and set through a shared readonly
 * token. Edits to the file are turned into RecentSnapshotStorageChange values on the dispatcher
 * and fired through Changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Shell;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Profiler.ProfilingSessions.Settings;
using JetBrains.Profiler.ProfilingSessions.Settings.Hierarchy;
using JetBrains.Profiler.Snapshot.Storage;
using JetBrains.Util;
using JetBrains.Util.Store;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.RecentSnapshots.Storage
{
[ShellComponent]
public class LiveSettingsRecentSnapshotsInfoStorage : IRecentSnapshotsInfoStorage, IRecentSnapshotsInfoStorageWriter
  {
    /// <summary>
    /// First folder segment of the model file under the host folder; GetModelFilePath appends the
    /// file name to it, giving dotTrace/recentSnapshots.model.
    /// </summary>
    private const string ModelFileRelativePath = "dotTrace";
    /// <summary>
    /// One token is shared by every snapshot built here, so only code holding it (the refresh
    /// methods) can set the readonly IsIndexFileExists, IsIndexFileInUse and Size properties.
    /// </summary>
    private static readonly StandardPreconditions.ReadonlyToken ourReadonlyToken = new StandardPreconditions.ReadonlyToken($"LiveSettingsRecentSnapshotsInfoStorage");
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IThreading myThreading;
    private readonly IHostXmlResurrector myHostXmlResurrector;
    private readonly ISnapshotsSettingsProvider myStorageSettings;
    /// <summary>
    /// Every read and write of snapshot and module entries goes through this file, which is opened
    /// for a sub-lifetime of the component lifetime.
    /// </summary>
    private readonly SettingsFileLive mySnapshotsLiveFile;
    private readonly ISignal<RecentSnapshotStorageChange> myChangedSignal;

    /// <summary>
    /// storageSettings may be null, but IsTemporary throws ArgumentNullException for an entry in
    /// state None when it is missing.
    /// </summary>
    public LiveSettingsRecentSnapshotsInfoStorage(Lifetime lifetime, [NotNull]HostInfo hostInfo, [NotNull]ISettingsFactory settingsFactory, [NotNull]ILogger logger, [NotNull]IThreading threading, [NotNull]IHostXmlResurrector hostXmlResurrector, [CanBeNull]ISnapshotsSettingsProvider storageSettings = null)
      {
        if (hostInfo == null)
          throw new ArgumentNullException(nameof(hostInfo));
        if (settingsFactory == null)
          throw new ArgumentNullException(nameof(settingsFactory));
        if (logger == null)
          throw new ArgumentNullException(nameof(logger));
        if (threading == null)
          throw new ArgumentNullException(nameof(threading));
        if (hostXmlResurrector == null)
          throw new ArgumentNullException(nameof(hostXmlResurrector));

        myLifetime = lifetime;
        myLogger = logger;
        myThreading = threading;
        myHostXmlResurrector = hostXmlResurrector;
        myStorageSettings = storageSettings;

        var modelFilePath = GetModelFilePath(hostInfo, "recentSnapshots");
        // The directory is created first so the live settings file has a folder to be opened in.
        modelFilePath.Directory.CreateDirectory();
        mySnapshotsLiveFile = settingsFactory.OpenLiveSettingsFile(modelFilePath, lifetime.CreateSubLifetime("LiveSettingsRecentSnapshotsInfoStorage.OpenLiveSettingsFile"));
        myChangedSignal = new Signal<RecentSnapshotStorageChange>(nameof(LiveSettingsRecentSnapshotsInfoStorage) + "." + nameof(myChangedSignal));

        mySnapshotsLiveFile.Changed.Advise(myLifetime, args =>
        {
          if (!myLifetime.IsAlive)
            return;

          var changed = new List<IRecentSnapshot>();
          var added = new List<IRecentSnapshot>();
          var removed = new List<string>();
          // Only index-key changes of RecentSnapshotSettingsKey are extracted; if there are none,
          // nothing is dispatched or fired.
          var changes = args.ExtractIndexKeysChanges<RecentSnapshotSettingsKey>(mySnapshotsLiveFile);
          if (changes.IsEmpty())
            return;

          // Reading snapshots is deferred to the dispatcher because ReadSnapshot asserts the main
          // thread.
          myThreading.Dispatcher.BeginInvoke("LiveSettingsRecentSnapshotsInfoStorage.ctor", new Action(() =>
          {
            // Checked again because the deferred action can run after the component lifetime has
            // ended.
            if (!myLifetime.IsAlive)
              return;

            // A changed key is reported only when its ShowInList entry changed; other edits fire
            // nothing here, and keys without a string index value are dropped by OfType.
            foreach (var indexedKey in changes.Changed.Where(HasInterestedChange).Select(a => a.TryGetIndexValue()).OfType<string>())
            {
              var key = mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(indexedKey);
              var settingsKey = key.GetEntry();
              // Entries that fail to read are logged and skipped, so the reported lists can be
              // shorter than the raw change set.
              var snapshot = TryReadSnapshot(key, settingsKey, TryReadProfileConfiguration(settingsKey.ConfigurationXml));
              if (snapshot != null)
                changed.Add(snapshot);
            }

            foreach (var indexedKey in changes.Added.Select(a => a.TryGetIndexValue()).OfType<string>())
            {
              var key = mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(indexedKey);
              var settingsKey = key.GetEntry();
              var snapshot = TryReadSnapshot(key, settingsKey, TryReadProfileConfiguration(settingsKey.ConfigurationXml));
              if (snapshot != null)
                added.Add(snapshot);
            }

            // Removed snapshots are reported by path string only, since their entries can no
            // longer be read.
            foreach (var indexedKey in changes.Removed.Select(a => a.TryGetIndexValue()).OfType<string>())
              removed.Add(indexedKey);

            var recentSnapshotStorageChange = new RecentSnapshotStorageChange(changed, added, removed);
            myChangedSignal.Fire(recentSnapshotStorageChange);
          }));
        });
      }

      public ISignal<RecentSnapshotStorageChange> Changed => myChangedSignal;

      /// <summary>
      /// Entry lookup and snapshot construction both run synchronously on the dispatcher, while
      /// configuration XML is parsed on the calling thread between them. Entries whose GetEntry
      /// throws are logged and dropped.
      /// </summary>
      public IEnumerable<IRecentSnapshot> LoadStoredSnapshots()
      {
        var snapshots = new List<IRecentSnapshot>();
        if (mySnapshotsLiveFile == null)
          return snapshots;

        (IIndexedKey<RecentSnapshotSettingsKey>, RecentSnapshotSettingsKey)[] entryInfos = null;
        myThreading.Dispatcher.Invoke("LiveSettingsRecentSnapshotsInfoStorage.LoadStoredSnapshots", new Action(() =>
        {
          entryInfos = mySnapshotsLiveFile
            .GetAllKeys<RecentSnapshotSettingsKey>()
            .Select(indexedKey => (indexedKey, myLogger.Catch(indexedKey.GetEntry)))
            .Where(a => a.Item2 != null)
            .ToArray();
        }));

        // entryInfos is assigned by the synchronous Invoke above, so it is set here.
        var snapshotInfos = entryInfos!
          .Select(entry => (entry.Item1, entry.Item2, TryReadProfileConfiguration(entry.Item2.ConfigurationXml)))
          .ToArray();
        myThreading.Dispatcher.Invoke("LiveSettingsRecentSnapshotsInfoStorage.LoadStoredSnapshots", new Action(() =>
        {
          foreach (var snapshot in snapshotInfos.Select(a => TryReadSnapshot(a.Item1, a.Item2, a.Item3)).WhereNotNull())
            snapshots.Add(snapshot);
        }));

        return snapshots;
      }

      public bool ContainsSnapshot(FileSystemPath snapshotPath)
      {
        // The key is the path's full path string, so two spellings of one file would be separate
        // entries.
        return mySnapshotsLiveFile.IsIndexedKeyDefined<RecentSnapshotSettingsKey>(snapshotPath.FullPath);
      }

      /// <summary>
      /// Throws when the path is already stored, but ReadAndAddSnapshot has by then already updated
      /// that entry's last-access date and ShowInList.
      /// </summary>
      [NotNull]
      public IRecentSnapshot AddSnapshot(FileSystemPath snapshotPath, IRecentSnapshotInfoReader reader, bool isTemporary, string name, DateTime? creationDate, DateTime? lastOpenedDate)
      {
        if(!ReadAndAddSnapshot(snapshotPath, reader, isTemporary, name, creationDate, lastOpenedDate,out var indexedKey, out var settingsKey, out var configuration))
          throw new ArgumentException($"Snapshot {snapshotPath} already exist.");

        return ReadSnapshot(indexedKey, settingsKey, configuration);
      }

      /// <summary>
      /// Ignores the result, so adding a path that is already stored just refreshes its last-access
      /// date and makes it visible again.
      /// </summary>
      void IRecentSnapshotsInfoStorageWriter.AddSnapshot(FileSystemPath snapshotPath, IRecentSnapshotInfoReader reader, bool isTemporary, string name, DateTime? creationDate, DateTime? lastOpenedDate)
      {
        ReadAndAddSnapshot(snapshotPath, reader, isTemporary, name, creationDate, lastOpenedDate,out var indexedKey, out var settingsKey, out var configuration);
      }

      public bool RemoveSnapshot(FileSystemPath snapshotPath)
      {
        if (snapshotPath == null)
          throw new ArgumentNullException(nameof(snapshotPath));

        // Deletes the snapshot's own key and returns true whether or not the key existed.
        mySnapshotsLiveFile.DeleteIndexedKey<RecentSnapshotSettingsKey>(snapshotPath.FullPath);
        return true;
      }

      /// <summary>
      /// Disk checks run on a background task bound to the component lifetime, and the results are
      /// applied on the dispatcher.
      /// </summary>
      public void RefreshSnapshot(IRecentSnapshot snapshot)
      {
        if (snapshot == null)
          throw new ArgumentNullException(nameof(snapshot));

        myThreading.Tasks.Queue(myLifetime, () =>
        {
          var isIndexFileExists = myLogger.CatchIgnore(() => snapshot.IndexFilePath.IsValidAndExistFile());

          // In use means the index file exists and some file from its GetFiles is locked for
          // write; if the check fails, the null result is treated as in use.
          var isIndexFileInUse = myLogger.CatchIgnore<bool?>(() =>
              snapshot.IndexFilePath.IsValidAndExistFile() &&
              snapshot.IndexFilePath
                .GetFiles()
                .Any(FilesEx.IsFileLockedForWrite))
            ?? true;

          // Size is the sum computed by CalculateSize over the index file and its same-prefix
          // companions.
          var size = myLogger.CatchIgnore(() => CalculateSize(snapshot.IndexFilePath));
          myThreading.Dispatcher.BeginInvoke("LiveSettingsRecentSnapshotsInfoStorage.RefreshSnapshot", new Action(() =>
          {
            snapshot.IsIndexFileExists.SetValue(isIndexFileExists, ourReadonlyToken);
            snapshot.IsIndexFileInUse.SetValue(isIndexFileInUse, ourReadonlyToken);
            snapshot.Size.SetValue(size, ourReadonlyToken);
          }));
        });
      }

    /// <summary>
    /// Existence and size are set immediately on the calling thread, so a snapshot built by
    /// ReadSnapshot has them at once. The write-lock check is queued to a background task, and
    /// IsIndexFileInUse keeps its initial false until the dispatcher applies the result.
    /// </summary>
    internal void RefreshSnapshotSynchronouslyIfPossible(IRecentSnapshot snapshot)
    {
      if (snapshot == null)
        throw new ArgumentNullException(nameof(snapshot));

      var isIndexFileExists = myLogger.CatchIgnore(() => snapshot.IndexFilePath.IsValidAndExistFile());
      var size = myLogger.CatchIgnore(() => CalculateSize(snapshot.IndexFilePath));

      snapshot.IsIndexFileExists.SetValue(isIndexFileExists, ourReadonlyToken);
      snapshot.Size.SetValue(size, ourReadonlyToken);

      myThreading.Tasks.Queue(myLifetime, () =>
      {
        var isIndexFileInUse = myLogger.CatchIgnore<bool?>(() =>
            snapshot.IndexFilePath.IsValidAndExistFile() &&
            snapshot.IndexFilePath
              .GetFiles()
              .Any(FilesEx.IsFileLockedForWrite))
          ?? true;

        myThreading.Dispatcher.BeginInvoke("LiveSettingsRecentSnapshotsInfoStorage.RefreshSnapshotSynchronouslyIfPossible", new Action(() => { snapshot.IsIndexFileInUse.SetValue(isIndexFileInUse, ourReadonlyToken); }));
      });
    }

    /// <summary>
    /// Returns false, with all out values null, when the path is already stored; it then only
    /// updates the last-access date. Otherwise it writes module and snapshot entries and returns
    /// true.
    /// </summary>
    private bool ReadAndAddSnapshot(FileSystemPath snapshotPath, IRecentSnapshotInfoReader reader, bool isTemporary, string name,
      DateTime? creationDate, DateTime? lastOpenedDate,
      out IIndexedKey<RecentSnapshotSettingsKey> indexedKey,
      out RecentSnapshotSettingsKey settingsKey,
      out ProfileConfiguration configuration)
    {
      if (snapshotPath == null)
        throw new ArgumentNullException(nameof(snapshotPath));
      if (reader == null)
        throw new ArgumentNullException(nameof(reader));
      if (!snapshotPath.ExistsFile)
        throw new ArgumentException($"Snapshot index file {snapshotPath} does not exist.", nameof(snapshotPath));

      indexedKey = null;
      settingsKey = null;
      configuration = null;
      if (ContainsSnapshot(snapshotPath))
      {
        UpdateLastAccessDate(snapshotPath, lastOpenedDate);
        return false;
      }

      // Read before reader.Read opens the file, because that read can change the file's last
      // access time.
      var accessTimeUtc = snapshotPath.FileLastAccessedTimeUtc; // Access date save and restored by settings
      var info = reader.Read(snapshotPath);
      configuration = TryReadProfileConfiguration(info.ConfigurationXml);
      // An empty or null name falls back to the presentable name derived from the snapshot info
      // and its configuration.
      name = !StringUtil.IsNullOrEmpty(name) ? name : info.GetPresentableName(configuration);

      // Example: with no lastOpenedDate, access 10:00, creationDate 09:00 and start 08:00,
      // LastAccessDateUtc is the maximum, 10:00. A missing creationDate is replaced by the access
      // time in that maximum.
      settingsKey = new RecentSnapshotSettingsKey
      {
        Name = name,
        IsFavorite = false,
        LastAccessDateUtc = lastOpenedDate ?? new [] { accessTimeUtc, creationDate ?? accessTimeUtc, info.StartTimeUtc }.Max(),
        StartTimeUtc = creationDate ?? info.StartTimeUtc,
        EndTimeUtc = info.EndTimeUtc,
        State = isTemporary ? RecentSnapshotState.Temporary : RecentSnapshotState.Saved,
        ShowInList = true,
        IndexFilePath = snapshotPath,
        ProcessName = info.ProcessName,
        CommandLine = info.CommandLine,
        ConfigurationXml = info.ConfigurationXml,
        Modules = string.Empty
      };
      // Each module becomes its own GUID-indexed entry under the snapshot's parent index; the
      // legacy comma-separated Modules field is left empty.
      foreach (var module in info.Modules)
        mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotModulesKey>(GuidIndex.NewGuid(), snapshotPath.FullPath.ParentIndex<RecentSnapshotSettingsKey>()).SetEntry(new RecentSnapshotModulesKey()
        {
          Module = module.FullPath
        }
      );

      // The snapshot entry is written after its modules, keyed by the same full path that
      // ContainsSnapshot and RemoveSnapshot use.
      indexedKey = mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(snapshotPath.FullPath);
      indexedKey.SetEntry(settingsKey);

      myThreading.ExecuteOrQueue(myLifetime, "ReadAndAddSnapshot-" + name, () =>
      {
        mySnapshotsLiveFile.Flush();
      });
      return true;
    }

    private void UpdateLastAccessDate(FileSystemPath snapshotPath, DateTime? lastOpenedDate)
    {
      // The path is already known to be stored, so this key addresses the existing entry. Setting
      // ShowInList to true makes a hidden snapshot visible again, and the change is flushed at
      // once.
      var key = mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(snapshotPath.FullPath);
      var settings = key.GetEntry();
      settings.LastAccessDateUtc = lastOpenedDate ?? DateTime.UtcNow;
      settings.ShowInList = true;
      key.SetEntry(settings);
      mySnapshotsLiveFile.Flush();
    }

    /// <summary>
    /// Failures are logged, and callers skip a null result instead of aborting the whole load or
    /// change batch.
    /// </summary>
    [CanBeNull]
    private IRecentSnapshot TryReadSnapshot(IIndexedKey<RecentSnapshotSettingsKey> indexedKey, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration)
    {
      return myLogger.Catch(() => ReadSnapshot(indexedKey, settingsKey, configuration));
    }

    [NotNull]
    private IRecentSnapshot ReadSnapshot(IIndexedKey<RecentSnapshotSettingsKey> indexedKey, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration)
    {
      myThreading.AssertMainThread();
      var snapshot = new RecentSnapshot(() => ReadModules(settingsKey))
      {
        Name = indexedKey.GetProperty(@_ => @_.Name, myLifetime),
        IsFavorite = indexedKey.GetProperty(@_ => @_.IsFavorite, myLifetime),
        LastAccessDate = indexedKey.GetProperty(@_ => @_.LastAccessDateUtc, myLifetime),
        ShowInList = indexedKey.GetProperty(@_ => @_.ShowInList, myLifetime),
        IsIndexFileExists = new Property<bool>(@"IsIndexFileExists", true).EnsureReadonly(ourReadonlyToken),
        IsIndexFileInUse = new Property<bool>(@"IsIndexFileInUse", false).EnsureReadonly(ourReadonlyToken),
        Size = new Property<long>(@"Size", 0).EnsureReadonly(ourReadonlyToken),
        StartTimeUtc = settingsKey.StartTimeUtc,
        EndTimeUtc = settingsKey.EndTimeUtc,
        IsTemporary = IsTemporary(settingsKey.IndexFilePath, settingsKey.State),
        IndexFilePath = settingsKey.IndexFilePath,
        ProcessName = settingsKey.ProcessName,
        CommandLine = settingsKey.CommandLine,
        Configuration = configuration,
      };
      // Must run after the properties above are set, since it writes existence and size into them.
      RefreshSnapshotSynchronouslyIfPossible(snapshot);

      // Entries without a stored last-access date show the snapshot start time instead.
      if (settingsKey.LastAccessDateUtc == default(DateTime))
        snapshot.LastAccessDate.Value = snapshot.StartTimeUtc;
      return snapshot;
    }

    /// <summary>
    /// Runs lazily on each module enumeration, moving any legacy comma-separated list into child
    /// entries before reading them.
    /// </summary>
    private IEnumerable<string> ReadModules(RecentSnapshotSettingsKey settingsKey)
    {
      if (!StringUtil.IsNullOrEmpty(settingsKey.Modules))
      {
        FixModules(settingsKey);
      }

      return ReadModules(settingsKey.IndexFilePath);
    }

    /// <summary>
    /// Reads module paths from the GUID-indexed child entries under the snapshot's full-path parent
    /// index.
    /// </summary>
    private IEnumerable<string> ReadModules(FileSystemPath indexFilePath)
    {
      var parentIndex = indexFilePath.FullPath.ParentIndex<RecentSnapshotSettingsKey>();
      foreach (var settingsEntry in mySnapshotsLiveFile.GetAllEntries<RecentSnapshotModulesKey>(parentIndex))
        yield return settingsEntry.Module;
    }

    /// <summary>
    /// Example: Modules "a.dll,b.dll" becomes two child entries, and then Modules is cleared and
    /// the entry rewritten. Because the captured settings object is cleared too, the move is not
    /// repeated on later enumerations.
    /// </summary>
    private void FixModules(RecentSnapshotSettingsKey settingsKey)
    {
      if (StringUtil.IsNullOrEmpty(settingsKey.Modules))
        return;

      var split = settingsKey.Modules.Split(',');
      foreach (var module in split.Select(a => a.ToString()))
      {
        mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotModulesKey>(GuidIndex.NewGuid(), settingsKey.IndexFilePath.FullPath.ParentIndex<RecentSnapshotSettingsKey>()).SetEntry(new RecentSnapshotModulesKey()
        {
          Module = module
        });
      }

      settingsKey.Modules = string.Empty;
      mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(settingsKey.IndexFilePath.FullPath).SetEntry(settingsKey);
    }

    /// <summary>
    /// Explicit states map directly. State None is decided by location: the snapshot is temporary
    /// when its file lies in the current snapshot store or any old store path.
    /// </summary>
    private bool IsTemporary(FileSystemPath filePath, RecentSnapshotState state)
    {
      switch (state)
      {
        case RecentSnapshotState.Temporary:
          return true;
        case RecentSnapshotState.Saved:
          return false;
        case RecentSnapshotState.None:
          return myStorageSettings != null ? myLogger.CatchSilent(() => IsFileInFolder(filePath, myStorageSettings.CurrentSnapshotsStore.Value) || myStorageSettings.OldStorePaths.Any(store => IsFileInFolder(filePath, store))) : throw new ArgumentNullException();
        default:
          throw new ArgumentOutOfRangeException(nameof(state), state, null);
      }
    }

    private bool IsFileInFolder(FileSystemPath filePath, FileSystemPath folderPath)
    {
      // Compares every ancestor folder with ==, so C:\store\run\x is in C:\store as well as in
      // C:\store\run.
      return filePath.GetParentDirectories().Any(folder => folder == folderPath);
    }

    private bool HasInterestedChange(SettingsStoreChangeArgs.SettingsKeyInstance arg)
    {
      // Only ShowInList edits make a changed key worth reporting through Changed.
      var interestedProperties = new[] { "ShowInList" };
      return arg.Entries.Any(entry => interestedProperties.Contains(entry.SettingsEntry.LocalName));
    }

    [CanBeNull]
    private ProfileConfiguration TryReadProfileConfiguration(string xml)
    {
      // A FactoryNotFoundException is logged silently and yields null; other failures are logged
      // through Catch, so a snapshot can carry a null configuration.
      return myLogger.Catch(() => Try(() => HostXmlUtil.CreateProfileConfiguration(xml, myHostXmlResurrector)));

      ProfileConfiguration Try(Func<ProfileConfiguration> func)
      {
        try
        {
          return func();
        }
        catch (FactoryNotFoundException e)
        {
          myLogger.LogExceptionSilently(e);
          return null;
        }
      }
    }

    /// <summary>
    /// Sums the lengths of all files in the index file's folder whose names start with its name;
    /// for snap.dtp, files such as snap.dtp and snap.dtp.0001 both count.
    /// </summary>
    long CalculateSize(FileSystemPath indexFilePath) =>
      indexFilePath
        .Directory
        .GetChildFiles($"{indexFilePath.Name}*")
        .Aggregate(0L, (size, file) => size + file.GetFileLength());

      /// <summary>
      /// Example: fileName recentSnapshots without a prefix gives dotTrace/recentSnapshots.model,
      /// and with prefix x gives dotTrace/recentSnapshots.x.model, inside the host folder that
      /// persists across versions.
      /// </summary>
      private static FileSystemPath GetModelFilePath([NotNull] HostInfo hostInfo, [NotNull] string fileName, string namePrefix = null)
      {
        if (hostInfo == null)
          throw new ArgumentNullException(nameof(hostInfo));
        if (StringUtil.IsNullOrEmpty(fileName))
          throw new ArgumentNullException(nameof(fileName));

        RelativePath relative = RelativePath.Parse(ModelFileRelativePath);
        if (StringUtil.IsNullOrEmpty(namePrefix))
          relative /= fileName + ".model";
        else
          relative /= fileName + "." + namePrefix + ".model";
        return CompanyGlobalHostFolderLocations.GetHostFolder(hostInfo, HostFolderLifetime.PersistentAcrossVersions) / relative;
      }
      
      /// <summary>
      /// Plain holder filled by ReadSnapshot; EnumerateModules calls the supplied delegate on every
      /// enumeration and parses each returned string into a path.
      /// </summary>
      private class RecentSnapshot : IRecentSnapshot
      {
        private readonly Func<IEnumerable<string>> myReadModules;

        public RecentSnapshot([NotNull] Func<IEnumerable<string>> readModules)
        {
          myReadModules = readModules ?? throw new ArgumentNullException(nameof(readModules));
        }

        public FileSystemPath IndexFilePath { get; set; }

        public IProperty<string> Name { get; set; }
        public IProperty<bool> IsFavorite { get; set; }
        public IProperty<DateTime> LastAccessDate { get; set; }
        public IProperty<bool> ShowInList { get; set; }
        public IProperty<bool> IsIndexFileExists { get; set; }
        public IProperty<bool> IsIndexFileInUse { get; set; }

        public DateTime StartTimeUtc { get; set; }
        public DateTime EndTimeUtc { get; set; }
        public bool IsTemporary { get; set; }
        public IProperty<long> Size { get; set; }

        public string ProcessName { get; set; }
        public string CommandLine { get; set; }

        public ProfileConfiguration Configuration { get; set; }

        public IEnumerable<FileSystemPath> EnumerateModules()
        {
          return myReadModules().Select(a => FileSystemPath.Parse(a));
        }
      }
    }
}
