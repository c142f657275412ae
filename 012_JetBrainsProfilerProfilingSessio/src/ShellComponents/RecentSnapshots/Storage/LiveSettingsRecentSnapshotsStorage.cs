/*
 * Keeps the list of recently opened profiler snapshots in a live settings file and hands it out as
 * read-only or live snapshot objects. Each snapshot has a settings entry indexed by a generated
 * id, an entry indexed by its index file's full path that points back to that id, and module paths
 * stored as child entries of the snapshot entry. An entry without an id may instead be indexed by
 * its path, so lookups and cleanup handle both shapes. Loading reads keys on the dispatcher,
 * repairs the file in CleanupRecentSnapshots, then builds live snapshots whose file facts are
 * recomputed off the main thread. Mutating methods write the settings entry first, then mirror the
 * values into the snapshot's read-only properties through one shared token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell;
using JetBrains.Common.Util.Shell.ViewerHelpers;
using JetBrains.Common.Util.Snapshot;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.RecentSnapshots.Storage
{
  [ShellComponent]
  [ZoneMarker(typeof (IViewerOpenerZone))]
  public partial class LiveSettingsRecentSnapshotsStorage : IRecentSnapshotsStorage, IRecentSnapshotsLightweightStorage
  {
    private const string ModelFileRelativePath = "dotTrace";
    /// <summary>
    /// Every snapshot property built here is made read-only with this token, so only code holding
    /// it, meaning this class, can call SetValue on those properties; other callers see them as
    /// read-only.
    /// </summary>
    private static readonly StandardPreconditions.ReadonlyToken ourReadonlyToken = new StandardPreconditions.ReadonlyToken(nameof (LiveSettingsRecentSnapshotsStorage));
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IThreading myThreading;
    private readonly ConfigurationDeserializer myConfigurationDeserializer;
    private readonly ISnapshotsSettingsProvider myStorageSettings;
    private readonly SettingsFileLive mySnapshotsLiveFile;
    private readonly IRemoteInstanceManager myRemoteInstancesManager;
    private readonly MultipleSnapshotViewersTracker myViewersTracker;
    /// <summary>
    /// Created on first read of Changed and left null until then; ReadLiveSnapshot checks it for
    /// null before firing, so no change events are produced while nobody has asked for the signal.
    /// </summary>
    private ISignal<RecentSnapshotStorageChange> myChangedSignal;

    public LiveSettingsRecentSnapshotsStorage(
      Lifetime lifetime,
      [NotNull] HostInfo hostInfo,
      [NotNull] ISettingsFactory settingsFactory,
      [NotNull] ILogger logger,
      [NotNull] IThreading threading,
      [NotNull] ConfigurationDeserializer configurationDeserializer,
      [CanBeNull] IRemoteInstanceManager remoteInstancesManager,
      [CanBeNull] ISnapshotsSettingsProvider storageSettings = null)
    {
      if (hostInfo == null)
        throw new ArgumentNullException(nameof (hostInfo));
      if (settingsFactory == null)
        throw new ArgumentNullException(nameof (settingsFactory));
      if (logger == null)
        throw new ArgumentNullException(nameof (logger));
      if (threading == null)
        throw new ArgumentNullException(nameof (threading));
      if (configurationDeserializer == null)
        throw new ArgumentNullException(nameof (configurationDeserializer));
      this.myLifetime = lifetime;
      this.myLogger = logger;
      this.myThreading = threading;
      this.myConfigurationDeserializer = configurationDeserializer;
      this.myStorageSettings = storageSettings;
      this.myRemoteInstancesManager = remoteInstancesManager;
      this.myViewersTracker = new MultipleSnapshotViewersTracker(remoteInstancesManager);
      // The file resolves to the global host folder plus dotTrace/recentSnapshots.model (see
      // GetModelFilePath); its directory is created first so the live settings file can be opened
      // there.
      FileSystemPath filePath = LiveSettingsRecentSnapshotsStorage.GetModelFilePath(hostInfo, "recentSnapshots");
      filePath.Directory.CreateDirectory();
      // The live file is bound to a sub-lifetime of the component's lifetime, so it closes when
      // the component's lifetime ends.
      this.mySnapshotsLiveFile = settingsFactory.OpenLiveSettingsFile(filePath, lifetime.CreateSubLifetime("LiveSettingsRecentSnapshotsStorage.OpenLiveSettingsFile"), SettingsFactoryOptions.None);
    }

    public ISignal<RecentSnapshotStorageChange> Changed
    {
      get
      {
        // Lazy initialization: the first access subscribes to file changes through
        // InitializeChangeTracking and caches the result in the field, and later accesses return
        // the cached signal.
        ISignal<RecentSnapshotStorageChange> myChangedSignal = this.myChangedSignal;
        if (myChangedSignal != null)
          return myChangedSignal;
        return this.myChangedSignal = this.InitializeChangeTracking();
      }
    }

    /// <summary>
    /// Subscribes OnSnapshotsFileChanged to the live file's change events for the whole storage
    /// lifetime and returns a new signal that the caller stores in myChangedSignal.
    /// </summary>
    private ISignal<RecentSnapshotStorageChange> InitializeChangeTracking()
    {
      Signal<RecentSnapshotStorageChange> signal = new Signal<RecentSnapshotStorageChange>("LiveSettingsRecentSnapshotsInfoStorage.myChangedSignal");
      this.mySnapshotsLiveFile.Changed.Advise(this.myLifetime, new Action<SettingsStoreChangeArgs>(this.OnSnapshotsFileChanged));
      return signal;
    }

    /// <summary>
    /// Builds the full list in three phases: read all keys and entries on the dispatcher, parse
    /// configurations and repair the file outside it, then construct live snapshots on the
    /// dispatcher again.
    /// </summary>
    public IEnumerable<ILiveRecentSnapshot> LoadStoredSnapshots()
    {
      List<LiveRecentSnapshot> snapshots = new List<LiveRecentSnapshot>();
      // Filled inside the dispatcher call with the full paths of every path-index key;
      // CleanupRecentSnapshots uses it to find snapshots whose path-index entry is absent.
      HashSet<string> recentSnapshotIndexFilePathSettingsKeys = null;
      (IIndexedKey<RecentSnapshotSettingsKey> indexedKey, RecentSnapshotSettingsKey settingsKey)[] entryInfos = null;
      this.myThreading.Dispatcher.Invoke("LiveSettingsRecentSnapshotsInfoStorage.LoadStoredSnapshots", (Action) (() =>
      {
        // Each path-index key is reduced to its string index, the snapshot's full index file path,
        // so membership checks are plain string lookups.
        recentSnapshotIndexFilePathSettingsKeys = this.mySnapshotsLiveFile.GetAllKeys<RecentSnapshotIndexFilePathSettingsKey>(null).ToHashSet<IIndexedKey<RecentSnapshotIndexFilePathSettingsKey>, string>((Func<IIndexedKey<RecentSnapshotIndexFilePathSettingsKey>, string>) (a => a.GetIndex<string>()));
        // Each entry read goes through the logger's Catch, so an entry that fails to read pairs
        // its key with a null entry instead of aborting the whole load.
        entryInfos = ((IEnumerable<IIndexedKey<RecentSnapshotSettingsKey>>) this.mySnapshotsLiveFile.GetAllKeys<RecentSnapshotSettingsKey>(null)).Select<IIndexedKey<RecentSnapshotSettingsKey>, (IIndexedKey<RecentSnapshotSettingsKey>, RecentSnapshotSettingsKey)>((Func<IIndexedKey<RecentSnapshotSettingsKey>, (IIndexedKey<RecentSnapshotSettingsKey>, RecentSnapshotSettingsKey)>) (indexedKey => (indexedKey, ILoggerEx.Catch<RecentSnapshotSettingsKey>(this.myLogger, (Func<RecentSnapshotSettingsKey>) (() => indexedKey.GetEntry()))))).ToArray<(IIndexedKey<RecentSnapshotSettingsKey>, RecentSnapshotSettingsKey)>();
      }));
      // This selector reads ConfigurationXml from every entry; a null entry left by the read above
      // gets a null configuration.
      List<(IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration)> snapshotInfos = entryInfos.Select(entry => (indexedKey:entry.indexedKey, settingsKey:entry.settingsKey, configuration:entry.settingsKey == null ? null : this.TryReadProfileConfiguration(entry.settingsKey.ConfigurationXml))).ToList();
      // Runs before any live snapshot is built, so duplicates and invalid entries are deleted from
      // the file and the list first, and every remaining entry has a non-null IndexFilePath.
      this.CleanupRecentSnapshots(snapshotInfos, recentSnapshotIndexFilePathSettingsKeys);
      // TryReadLiveSnapshot logs and returns null for an entry whose live snapshot cannot be
      // built, and WhereNotNull drops those, so one bad entry does not empty the result.
      this.myThreading.Dispatcher.Invoke("LiveSettingsRecentSnapshotsInfoStorage.LoadStoredSnapshots", (Action) (() => snapshots.AddRange(snapshotInfos.Select<(IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration), LiveRecentSnapshot>((Func<(IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration), LiveRecentSnapshot>) (a => this.TryReadLiveSnapshot(a.snapshotInfo, a.settingsKey, a.configuration))).WhereNotNull<LiveRecentSnapshot>())));
      return snapshots;
    }

    /// <summary>
    /// A snapshot counts as present if either a path-index key or a settings entry indexed by the
    /// same full path exists, covering entries that were stored under their path rather than an id.
    /// </summary>
    public bool ContainsSnapshot(FileSystemPath snapshotPath) => this.mySnapshotsLiveFile.IsIndexedKeyDefined<RecentSnapshotIndexFilePathSettingsKey>(snapshotPath.FullPath, null) || this.mySnapshotsLiveFile.IsIndexedKeyDefined<RecentSnapshotSettingsKey>(snapshotPath.FullPath, null);

    /// <summary>
    /// Only looks for a settings entry indexed by the id itself; the path-index keys are not
    /// consulted here.
    /// </summary>
    private bool ContainsSnapshotById(string snapshotId) => this.mySnapshotsLiveFile.IsIndexedKeyDefined<RecentSnapshotSettingsKey>(snapshotId, null);

    /// <summary>
    /// Adds a new entry or, if the path is already known, updates its last access date and then
    /// throws, so the caller learns the snapshot already existed.
    /// </summary>
    public void AddSnapshot(
      FileSystemPath snapshotPath,
      IRecentSnapshotInfoReader reader,
      bool isTemporary,
      string name = null,
      DateTime? creationDate = null,
      DateTime? lastOpenedDate = null)
    {
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey;
      RecentSnapshotSettingsKey settingsKey;
      ProfileConfiguration configuration;
      // The out values are ignored here; only the boolean is used, false meaning the path was
      // already stored.
      if (!this.ReadAndAddSnapshot(snapshotPath, reader, isTemporary, name, creationDate, lastOpenedDate, out indexedKey, out settingsKey, out configuration))
        throw new ArgumentException(string.Format("Snapshot {0} already exist.", snapshotPath));
    }

    /// <summary>
    /// Same work as AddSnapshot but a known path is not an error: ReadAndAddSnapshot just refreshes
    /// its last access date and the result is discarded.
    /// </summary>
    void IRecentSnapshotsLightweightStorage.AddOrUpdateSnapshot(
      FileSystemPath snapshotPath,
      IRecentSnapshotInfoReader reader,
      bool isTemporary,
      string name,
      DateTime? creationDate,
      DateTime? lastOpenedDate)
    {
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey;
      RecentSnapshotSettingsKey settingsKey;
      ProfileConfiguration configuration;
      this.ReadAndAddSnapshot(snapshotPath, reader, isTemporary, name, creationDate, lastOpenedDate, out indexedKey, out settingsKey, out configuration);
    }

    public bool TryHideSnapshotAndMarkRemoved([NotNull] IRecentSnapshot snapshot)
    {
      if (snapshot == null)
        throw new ArgumentNullException(nameof (snapshot));
      // Presence is checked by index file path, but the entry is then fetched by snapshot.Id,
      // which equals the full path for entries without an id (see ReadSnapshot), so both shapes
      // resolve.
      if (!this.ContainsSnapshot(snapshot.IndexFilePath.Value))
        return false;
      IIndexedKey<RecentSnapshotSettingsKey> key = this.mySnapshotsLiveFile.GetKey<RecentSnapshotSettingsKey>(snapshot.Id, null);
      RecentSnapshotSettingsKey snapshotSettingsKey = key.GetEntry();
      // The entry is hidden and flagged for removal but not deleted; deletion happens only in
      // TryRemoveSnapshot.
      snapshotSettingsKey.ShowInList = false;
      snapshotSettingsKey.ShouldBeRemoved = true;
      key.SetEntry(snapshotSettingsKey);
      // The stored entry is written before the in-memory properties are updated, so the properties
      // never show a value that is not yet in the file.
      snapshot.ShowInList.SetValue(false, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      snapshot.ShouldBeRemoved.SetValue(true, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      return true;
    }

    public bool TryRemoveSnapshot([NotNull] IRecentSnapshot snapshot)
    {
      if (snapshot == null)
        throw new ArgumentNullException(nameof (snapshot));
      // Deletes both the path-index key and the id-indexed settings entry without checking that
      // either exists, and always reports success.
      this.mySnapshotsLiveFile.DeleteIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(snapshot.IndexFilePath.Value.FullPath, null);
      this.mySnapshotsLiveFile.DeleteIndexedKey<RecentSnapshotSettingsKey>(snapshot.Id, null);
      return true;
    }

    public bool TryRenameSnapshot(
      [NotNull] IRecentSnapshot snapshot,
      [NotNull] FileSystemPath newIndexFilePath,
      [NotNull] string newName)
    {
      if (snapshot == null)
        throw new ArgumentNullException(nameof (snapshot));
      // IsNullOrEmpty also rejects a null path, so a missing path and an empty one both raise
      // ArgumentNullException.
      if (newIndexFilePath.IsNullOrEmpty())
        throw new ArgumentNullException(nameof (newIndexFilePath));
      if (StringUtil.IsNullOrEmpty(newName))
        throw new ArgumentNullException(nameof (newName));
      if (!this.ContainsSnapshot(snapshot.IndexFilePath.Value))
        return false;
      // The path-index key is moved from the old path to the new one and still points at the same
      // id, so the settings entry itself keeps its key.
      this.mySnapshotsLiveFile.DeleteIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(snapshot.IndexFilePath.Value.FullPath, null);
      this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(newIndexFilePath.FullPath, null).SetEntry(new RecentSnapshotIndexFilePathSettingsKey()
      {
        RecentSnapshotId = snapshot.Id
      });
      IIndexedKey<RecentSnapshotSettingsKey> key = this.mySnapshotsLiveFile.GetKey<RecentSnapshotSettingsKey>(snapshot.Id, null);
      RecentSnapshotSettingsKey snapshotSettingsKey = key.GetEntry();
      // Runs before IndexFilePath is reassigned, so an entry lacking an id gets the old path as
      // its id, which matches the key it was fetched under.
      this.FixRecentSnapshotId(snapshotSettingsKey);
      snapshotSettingsKey.Name = newName;
      snapshotSettingsKey.IndexFilePath = newIndexFilePath;
      key.SetEntry(snapshotSettingsKey);
      snapshot.IndexFilePath.SetValue(newIndexFilePath, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      snapshot.Name.SetValue(newName, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      // Refreshes the live snapshot so size, existence and in-use flags are recomputed for the
      // renamed file.
      this.EnqueueRefreshSnapshot(snapshot);
      return true;
    }

    /// <summary>
    /// Returns a value copy of the stored entry whose properties do not follow later changes to the
    /// file, unlike TryLoadLiveSnapshot.
    /// </summary>
    public bool TryLoadReadonlySnapshot(FileSystemPath snapshotPath, out IRecentSnapshot recentSnapshot)
    {
      recentSnapshot = null;
      IIndexedKey<RecentSnapshotSettingsKey> snapshotKey;
      RecentSnapshotSettingsKey snapshotEntry;
      if (!this.TryLoadSnapshotSettings(snapshotPath, out snapshotKey, out snapshotEntry))
        return false;
      // The configuration XML is parsed on each call; a value that fails to parse yields a null
      // Configuration.
      recentSnapshot = this.ReadSnapshot(snapshotKey, snapshotEntry, this.TryReadProfileConfiguration(snapshotEntry.ConfigurationXml));
      return true;
    }

    /// <summary>
    /// Returns a snapshot whose properties are bound to the stored entry and whose file facts
    /// update until snapshotLifetime ends.
    /// </summary>
    public bool TryLoadLiveSnapshot(
      Lifetime snapshotLifetime,
      FileSystemPath snapshotPath,
      out ILiveRecentSnapshot recentSnapshot)
    {
      recentSnapshot = null;
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey;
      RecentSnapshotSettingsKey settingsKey;
      if (!this.TryLoadSnapshotSettings(snapshotPath, out indexedKey, out settingsKey))
        return false;
      recentSnapshot = this.ReadLiveSnapshot(snapshotLifetime, indexedKey, settingsKey, this.TryReadProfileConfiguration(settingsKey.ConfigurationXml));
      return true;
    }

    /// <summary>
    /// Like TryLoadLiveSnapshot but resolves the entry directly by id, bypassing path lookup.
    /// </summary>
    internal bool TryLoadLiveSnapshotById(
      Lifetime snapshotLifetime,
      string snapshotId,
      out ILiveRecentSnapshot recentSnapshot)
    {
      recentSnapshot = null;
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey;
      RecentSnapshotSettingsKey settingsKey;
      if (!this.TryLoadSnapshotSettingsById(snapshotId, out indexedKey, out settingsKey))
        return false;
      recentSnapshot = this.ReadLiveSnapshot(snapshotLifetime, indexedKey, settingsKey, this.TryReadProfileConfiguration(settingsKey.ConfigurationXml));
      return true;
    }

    /// <summary>
    /// Turns a temporary snapshot into a saved one at savedSnapshotPath while leaving a hidden,
    /// removal-flagged record for the old temporary file.
    /// </summary>
    public bool TrySetSnapshotAsSaved(
      [NotNull] IRecentSnapshot tempSnapshot,
      [NotNull] FileSystemPath savedSnapshotPath)
    {
      if (tempSnapshot == null)
        throw new ArgumentNullException(nameof (tempSnapshot));
      if (savedSnapshotPath == (FileSystemPath) null)
        throw new ArgumentNullException(nameof (savedSnapshotPath));
      // All three guards log a warning and return false without touching the file: the source must
      // be temporary, already stored, and the target path must be unknown.
      if (!tempSnapshot.IsTemporary.Value)
      {
        this.myLogger.Warn("Can't set snapshot as saved. Source snapshot is not temporary.");
        return false;
      }
      if (!this.ContainsSnapshot(tempSnapshot.IndexFilePath.Value))
      {
        this.myLogger.Warn("Can't set snapshot as saved. Source temp snapshot is not in list of recent snapshots.");
        return false;
      }
      if (this.ContainsSnapshot(savedSnapshotPath))
      {
        this.myLogger.Warn("Can't set snapshot as saved. Target snapshot is already in list of recent snapshots.");
        return false;
      }
      // Captured before any change because tempSnapshot.IndexFilePath is overwritten further down,
      // and the old path is still needed to re-register the temporary file.
      FileSystemPath indexFilePath = tempSnapshot.IndexFilePath.Value;
      // The existing id now belongs to the saved path; the path-index key moves to it and the
      // entry keeps its id, name derived from the saved file, and state Saved.
      this.mySnapshotsLiveFile.DeleteIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(indexFilePath.FullPath, null);
      this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(savedSnapshotPath.FullPath, null).SetEntry(new RecentSnapshotIndexFilePathSettingsKey()
      {
        RecentSnapshotId = tempSnapshot.Id
      });
      IIndexedKey<RecentSnapshotSettingsKey> savedKey = this.mySnapshotsLiveFile.GetKey<RecentSnapshotSettingsKey>(tempSnapshot.Id, null);
      RecentSnapshotSettingsKey savedEntry = savedKey.GetEntry();
      this.FixRecentSnapshotId(savedEntry);
      savedEntry.Name = savedSnapshotPath.NameWithoutExtension;
      savedEntry.IndexFilePath = savedSnapshotPath;
      savedEntry.State = RecentSnapshotState.Saved;
      savedKey.SetEntry(savedEntry);
      tempSnapshot.Name.SetValue(savedSnapshotPath.NameWithoutExtension, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      tempSnapshot.IndexFilePath.SetValue(savedSnapshotPath, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      tempSnapshot.IsTemporary.SetValue(false, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      // A fresh id is generated for the old temporary path so it gets its own entry instead of
      // sharing the id now used by the saved snapshot.
      string tempId = Guid.NewGuid().ToString();
      this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(indexFilePath.FullPath, null).SetEntry(new RecentSnapshotIndexFilePathSettingsKey()
      {
        RecentSnapshotId = tempId
      });
      IIndexedKey<RecentSnapshotSettingsKey> tempKey = this.mySnapshotsLiveFile.GetKey<RecentSnapshotSettingsKey>(tempId, null);
      RecentSnapshotSettingsKey tempEntry = tempKey.GetEntry();
      tempEntry.Id = tempId;
      tempEntry.Name = indexFilePath.NameWithoutExtension;
      tempEntry.IndexFilePath = indexFilePath;
      tempEntry.State = RecentSnapshotState.Temporary;
      // Hidden and flagged for removal so the temporary files stay tracked for deletion without
      // appearing in the list.
      tempEntry.ShouldBeRemoved = true;
      tempEntry.ShowInList = false;
      tempKey.SetEntry(tempEntry);
      // Refreshes the snapshot object, which now describes the saved path, so its file facts are
      // recomputed for that file.
      this.EnqueueRefreshSnapshot(tempSnapshot);
      return true;
    }

    public void EnqueueRefreshSnapshot([NotNull] IRecentSnapshot snapshot)
    {
      if (snapshot == null)
        throw new ArgumentNullException(nameof (snapshot));
      (snapshot as LiveRecentSnapshot)?.Refresh();
    }

    /// <summary>
    /// Always false on Windows; elsewhere the snapshot counts as open if the viewer tracker reports
    /// any conflicting viewer for that index file.
    /// </summary>
    private bool IsOpenedInViewer(FileSystemPath indexFile) => !PlatformUtil.IsRunningUnderWindows && this.myViewersTracker.GetConflictingViewersBySnapshot(indexFile).Any<ActiveViewer>();

    /// <summary>
    /// Returns false after touching the last access date when the path is already stored, and true
    /// after writing a new entry; the out values are set only on the true path.
    /// </summary>
    private bool ReadAndAddSnapshot(
      FileSystemPath snapshotPath,
      IRecentSnapshotInfoReader reader,
      bool isTemporary,
      string name,
      DateTime? creationDate,
      DateTime? lastOpenedDate,
      out IIndexedKey<RecentSnapshotSettingsKey> indexedKey,
      out RecentSnapshotSettingsKey settingsKey,
      out ProfileConfiguration configuration)
    {
      if (snapshotPath == (FileSystemPath) null)
        throw new ArgumentNullException(nameof (snapshotPath));
      if (reader == null)
        throw new ArgumentNullException(nameof (reader));
      // The index file must exist on disk because its last access time and contents are read
      // below.
      if (!snapshotPath.ExistsFile)
        throw new ArgumentException(string.Format("Snapshot index file {0} does not exist.", snapshotPath));
      indexedKey = null;
      settingsKey = null;
      configuration = null;
      if (this.ContainsSnapshot(snapshotPath))
      {
        this.UpdateLastAccessDate(snapshotPath, lastOpenedDate);
        return false;
      }
      // Read before the reader opens the file, so the access time reflects the file's state before
      // this call.
      DateTime dateTime = snapshotPath.FileLastAccessedTimeUtc;
      RecentSnapshotInfo recentSnapshotInfo = reader.Read(snapshotPath);
      configuration = this.TryReadProfileConfiguration(recentSnapshotInfo.ConfigurationXml);
      // An explicit non-empty name wins; otherwise the name comes from the read snapshot info and
      // its parsed configuration.
      name = !StringUtil.IsNullOrEmpty(name) ? name : recentSnapshotInfo.GetPresentableName(configuration);
      // An explicit lastOpenedDate wins; otherwise the latest of file access time, creationDate
      // (or file access time again when absent) and start time. Example: access 10:00, no
      // creationDate, start 11:00 gives 11:00.
      DateTime lastAccessDate = lastOpenedDate ?? ((IEnumerable<DateTime>) new DateTime[3]{ dateTime, creationDate ?? dateTime, recentSnapshotInfo.StartTimeUtc }).Max();
      string snapshotId = Guid.NewGuid().ToString();
      RecentSnapshotSettingsKey newSettingsKey = new RecentSnapshotSettingsKey();
      newSettingsKey.Id = snapshotId;
      newSettingsKey.Name = name;
      newSettingsKey.IsFavorite = false;
      newSettingsKey.LastAccessDateUtc = lastAccessDate;
      // A supplied creation date replaces the start time read from the snapshot file.
      newSettingsKey.StartTimeUtc = creationDate ?? recentSnapshotInfo.StartTimeUtc;
      newSettingsKey.EndTimeUtc = recentSnapshotInfo.EndTimeUtc;
      newSettingsKey.State = isTemporary ? RecentSnapshotState.Temporary : RecentSnapshotState.Saved;
      newSettingsKey.ShowInList = true;
      newSettingsKey.IndexFilePath = snapshotPath;
      newSettingsKey.ProcessName = recentSnapshotInfo.ProcessName;
      newSettingsKey.CommandLine = recentSnapshotInfo.CommandLine;
      newSettingsKey.ConfigurationXml = recentSnapshotInfo.ConfigurationXml;
      // Modules are not stored in this comma-joined field; each one becomes a child entry below,
      // and an empty string keeps ReadModules from running FixModules on it.
      newSettingsKey.Modules = string.Empty;
      settingsKey = newSettingsKey;
      // Module entries use fresh GUID indexes under the snapshot id as parent index, so
      // ReadModules(id) can enumerate them.
      foreach (FileSystemPath module in recentSnapshotInfo.Modules)
        this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotModulesKey>(GuidIndex.NewGuid(), SettingsExtension.ParentIndex<RecentSnapshotSettingsKey>(snapshotId)).SetEntry(new RecentSnapshotModulesKey()
        {
          Module = module.FullPath
        });
      // The id-indexed entry is written before the path-index key that points to it, so the path
      // key always refers to an existing entry.
      indexedKey = this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(snapshotId, null);
      indexedKey.SetEntry(settingsKey);
      this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(snapshotPath.FullPath, null).SetEntry(new RecentSnapshotIndexFilePathSettingsKey()
      {
        RecentSnapshotId = snapshotId
      });
      // The flush is run now or queued within the storage lifetime rather than forced
      // synchronously, unlike UpdateLastAccessDate.
      this.myThreading.ExecuteOrQueue(this.myLifetime, "ReadAndAddSnapshot-" + name, (Action) (() => this.mySnapshotsLiveFile.Flush()));
      return true;
    }

    /// <summary>
    /// Used when an already known path is added again; it re-shows the entry and sets its access
    /// date to the given value or the current UTC time.
    /// </summary>
    private void UpdateLastAccessDate(FileSystemPath snapshotPath, DateTime? lastOpenedDate)
    {
      IIndexedKey<RecentSnapshotSettingsKey> snapshotKey;
      RecentSnapshotSettingsKey snapshotEntry;
      if (!this.TryLoadSnapshotSettings(snapshotPath, out snapshotKey, out snapshotEntry))
        throw new ArgumentException(string.Format("Cannot update last access date due to additional recent snapshot data cannot be found for path '{0}'. This could be due to an error while saving the snapshot. Try restarting dotTrace Home and try again.", snapshotPath));
      // Entries flagged for removal are left untouched so they stay hidden.
      if (snapshotEntry.ShouldBeRemoved)
        return;
      snapshotEntry.LastAccessDateUtc = lastOpenedDate ?? DateTime.UtcNow;
      snapshotEntry.ShowInList = true;
      // Makes sure an entry stored without an id gets its path as id before it is written back.
      this.FixRecentSnapshotId(snapshotEntry);
      snapshotKey.SetEntry(snapshotEntry);
      this.mySnapshotsLiveFile.Flush();
    }

    /// <summary>
    /// Resolves a path to its settings key and entry, trying an entry indexed by the path itself
    /// and then the path-index key; the path-index result overrides the first when both exist.
    /// </summary>
    private bool TryLoadSnapshotSettings(
      FileSystemPath snapshotPath,
      out IIndexedKey<RecentSnapshotSettingsKey> snapshotKey,
      out RecentSnapshotSettingsKey snapshotEntry)
    {
      snapshotKey = null;
      snapshotEntry = null;
      // Must be called on the main thread; the assertion checks this before any access to the live
      // file.
      this.myThreading.AssertMainThread();
      if (!this.ContainsSnapshot(snapshotPath))
        return false;
      if (this.mySnapshotsLiveFile.IsIndexedKeyDefined<RecentSnapshotSettingsKey>(snapshotPath.FullPath, null))
      {
        snapshotKey = this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(snapshotPath.FullPath, null);
        snapshotEntry = snapshotKey.GetEntry();
      }
      if (this.mySnapshotsLiveFile.IsIndexedKeyDefined<RecentSnapshotIndexFilePathSettingsKey>(snapshotPath.FullPath, null))
      {
        IIndexedKey<RecentSnapshotIndexFilePathSettingsKey> indexFilePathKey = this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(snapshotPath.FullPath, null);
        string recentSnapshotId = indexFilePathKey.GetEntry().RecentSnapshotId;
        // A path-index key whose id has no settings entry is dangling; it is deleted and the
        // lookup fails even if a path-indexed entry was found above.
        if (!this.TryLoadSnapshotSettingsById(recentSnapshotId, out snapshotKey, out snapshotEntry))
        {
          indexFilePathKey.Delete();
          return false;
        }
      }
      // True only when one of the two lookups produced both a key and an entry.
      return snapshotKey != null && snapshotEntry != null;
    }

    private bool TryLoadSnapshotSettingsById(
      string snapshotId,
      out IIndexedKey<RecentSnapshotSettingsKey> snapshotKey,
      out RecentSnapshotSettingsKey snapshotEntry)
    {
      snapshotKey = null;
      snapshotEntry = null;
      // Same main-thread requirement as TryLoadSnapshotSettings.
      this.myThreading.AssertMainThread();
      if (!this.ContainsSnapshotById(snapshotId))
        return false;
      snapshotKey = this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(snapshotId, null);
      snapshotEntry = snapshotKey.GetEntry();
      return snapshotKey != null && snapshotEntry != null;
    }

    /// <summary>
    /// Logs and returns null instead of throwing, so LoadStoredSnapshots can skip one unreadable
    /// snapshot and keep the rest.
    /// </summary>
    [CanBeNull]
    private LiveRecentSnapshot TryReadLiveSnapshot(
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey,
      RecentSnapshotSettingsKey settingsKey,
      ProfileConfiguration configuration)
    {
      // Built with the storage lifetime, so snapshots created during loading live as long as the
      // component.
      return this.myLogger.Catch<LiveRecentSnapshot>((Func<LiveRecentSnapshot>) (() => this.ReadLiveSnapshot(this.myLifetime, indexedKey, settingsKey, configuration)));
    }

    [NotNull]
    private RecentSnapshot ReadSnapshot(
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey,
      RecentSnapshotSettingsKey settingsKey,
      ProfileConfiguration configuration)
    {
      // Modules are passed as a deferred function, so the module entries are read (and FixModules
      // may run) only when the snapshot asks for them.
      RecentSnapshot recentSnapshot = new RecentSnapshot((Func<IEnumerable<string>>) (() => this.ReadModules(settingsKey)))
      {
        // An entry without an id uses its index file's full path as id, the same rule
        // FixRecentSnapshotId applies when writing.
        Id = StringUtil.IsNullOrEmpty(settingsKey.Id) ? settingsKey.IndexFilePath.FullPath : settingsKey.Id,
        Name = new Property<string>("Name", settingsKey.Name).EnsureReadonly<string>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken),
        IndexFilePath = new Property<FileSystemPath>("IndexFilePath", settingsKey.IndexFilePath).EnsureReadonly<FileSystemPath>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken),
        IsFavorite = new Property<bool>("IsFavorite", settingsKey.IsFavorite).EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken),
        LastAccessDate = new Property<DateTime>("LastAccessDate", settingsKey.LastAccessDateUtc).EnsureReadonly<DateTime>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken),
        ShowInList = new Property<bool>("ShowInList", settingsKey.ShowInList).EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken),
        ShouldBeRemoved = new Property<bool>("ShouldBeRemoved", settingsKey.ShouldBeRemoved).EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken),
        IsTemporary = new Property<bool>("IsTemporary", this.IsTemporary(settingsKey.IndexFilePath, settingsKey.State)).EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken),
        StartTimeUtc = settingsKey.StartTimeUtc,
        EndTimeUtc = settingsKey.EndTimeUtc,
        ProcessName = settingsKey.ProcessName,
        CommandLine = settingsKey.CommandLine,
        Configuration = configuration
      };
      // A default DateTime means no access date was stored, so the start time is shown instead.
      if (settingsKey.LastAccessDateUtc == new DateTime())
        recentSnapshot.LastAccessDate.Value = recentSnapshot.StartTimeUtc;
      return recentSnapshot;
    }

    [NotNull]
    private LiveRecentSnapshot ReadLiveSnapshot(
      Lifetime snapshotLifetime,
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey,
      RecentSnapshotSettingsKey settingsKey,
      ProfileConfiguration configuration)
    {
      this.myThreading.AssertMainThread();
      // The snapshot's own lifetime is a child of snapshotLifetime; the definition is handed to
      // LiveRecentSnapshot, so everything bound below ends with it.
      LifetimeDefinition lifetimedDefinition = snapshotLifetime.CreateSubLifetimeDefinition(string.Format("Recent snapshot {0}", settingsKey.IndexFilePath));
      Lifetime indexFilePathLifetime = lifetimedDefinition.Lifetime;
      // The data pipe lifetime comes from the storage lifetime, not from the snapshot's lifetime.
      DataPipeLifetime dataPipeLifetime = this.myLifetime.CreateDataPipeLifetime();
      // This signal is the refresh trigger; it is given to LiveRecentSnapshot, and raising it
      // reruns the file checks for the current path.
      IDataSignalController indexUpdateChanger = DataProviders.CreateSignal();
      IDataProvider<TVoid> indexUpdates = indexUpdateChanger.ToProvider();
      IProperty<FileSystemPath> indexFilePath = indexedKey.GetProperty<FileSystemPath>((Expression<Func<RecentSnapshotSettingsKey, FileSystemPath>>) (_ => _.IndexFilePath), indexFilePathLifetime);
      IDataProvider<FileSystemPath> indexFilePaths = indexFilePath.ToDataProvider<FileSystemPath>();
      // Each refresh or path change yields the current path; the checks run on the thread pool,
      // identical result tuples are skipped, and results return to the main thread.
      IDataProvider<(long snapshotSize, bool indexFileExists, bool fileInUse)> observable = indexUpdates.Combine<TVoid, FileSystemPath, FileSystemPath>(indexFilePaths, (Func<TVoid, FileSystemPath, FileSystemPath>) ((_, filePath) => filePath)).SwitchToThreadPool<FileSystemPath>(dataPipeLifetime).Transform<FileSystemPath, (long snapshotSize, bool indexFileExists, bool fileInUse)>((Func<FileSystemPath, (long snapshotSize, bool indexFileExists, bool fileInUse)>) (filePath => (CalculateSnapshotSize(filePath), FileExists(filePath), TryCheckFileInUse(filePath)))).SkipIfEquals<(long snapshotSize, bool indexFileExists, bool fileInUse)>(null).SwitchToMainThread<(long snapshotSize, bool indexFileExists, bool fileInUse)>(false);
      // Each of these three properties projects one field of the same result tuple, so a single
      // file check updates all of them.
      IProperty<long> size = observable.Transform(_ => _.snapshotSize).ToProperty<long>(indexFilePathLifetime, "Size", LiveSettingsRecentSnapshotsStorage.ourReadonlyToken).EnsureReadonly<long>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      IProperty<bool> isIndexFileExists = observable.Transform(_ => _.indexFileExists).ToProperty<bool>(indexFilePathLifetime, "IsIndexFileExists", LiveSettingsRecentSnapshotsStorage.ourReadonlyToken).EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      IProperty<bool> isIndexFileInUse = observable.Transform(_ => _.fileInUse).ToProperty<bool>(indexFilePathLifetime, "IsIndexFileInUse", LiveSettingsRecentSnapshotsStorage.ourReadonlyToken).EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      IProperty<RecentSnapshotState> state = indexedKey.GetProperty<RecentSnapshotState>((Expression<Func<RecentSnapshotSettingsKey, RecentSnapshotState>>) (_ => _.State), indexFilePathLifetime);
      Property<bool> isTemporary = new Property<bool>(indexFilePathLifetime, "RecentSnapshot.IsTemporary").EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      // The temporary flag is recomputed from the current path and stored State, both bound to the
      // settings entry, and flows into the read-only property.
      indexFilePath.CombineCustom<FileSystemPath, RecentSnapshotState, bool>(state, "RecentSnapshot.IsTemporary", new Func<FileSystemPath, RecentSnapshotState, bool>(this.IsTemporary)).FlowIntoReadonly<bool>(indexFilePathLifetime, (IProperty<bool>) isTemporary, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      // Starts false and is set true by the first delivered file check below, so consumers can
      // tell when size and flags hold real values.
      Property<bool> isInitialized = new Property<bool>(indexFilePathLifetime, "RecentSnapshot.IsInitialized").EnsureReadonly<bool>(LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
      LiveRecentSnapshot snapshot = new LiveRecentSnapshot(lifetimedDefinition, (Func<IEnumerable<string>>) (() => this.ReadModules(settingsKey)), indexUpdateChanger, isInitialized)
      {
        Id = StringUtil.IsNullOrEmpty(settingsKey.Id) ? settingsKey.IndexFilePath.FullPath : settingsKey.Id,
        Name = indexedKey.GetProperty<string>((Expression<Func<RecentSnapshotSettingsKey, string>>) (_ => _.Name), indexFilePathLifetime),
        IndexFilePath = indexFilePath,
        IsFavorite = indexedKey.GetProperty<bool>((Expression<Func<RecentSnapshotSettingsKey, bool>>) (_ => _.IsFavorite), indexFilePathLifetime),
        LastAccessDate = indexedKey.GetProperty<DateTime>((Expression<Func<RecentSnapshotSettingsKey, DateTime>>) (_ => _.LastAccessDateUtc), indexFilePathLifetime),
        ShowInList = indexedKey.GetProperty<bool>((Expression<Func<RecentSnapshotSettingsKey, bool>>) (_ => _.ShowInList), indexFilePathLifetime),
        ShouldBeRemoved = indexedKey.GetProperty<bool>((Expression<Func<RecentSnapshotSettingsKey, bool>>) (_ => _.ShouldBeRemoved), indexFilePathLifetime),
        Size = size,
        IsIndexFileExists = isIndexFileExists,
        IsIndexFileInUse = isIndexFileInUse,
        IsTemporary = isTemporary,
        StartTimeUtc = settingsKey.StartTimeUtc,
        EndTimeUtc = settingsKey.EndTimeUtc,
        ProcessName = settingsKey.ProcessName,
        CommandLine = settingsKey.CommandLine,
        Configuration = configuration
      };
      // Every delivered result marks the snapshot initialized and, if Changed has been requested,
      // fires a change naming this snapshot with nothing removed.
      observable.DeferUpdate<(long snapshotSize, bool indexFileExists, bool fileInUse)>(new TimeSpan()).Subscribe<(long snapshotSize, bool indexFileExists, bool fileInUse)>(indexFilePathLifetime, (LifetimedValueUpdatedHandler<(long snapshotSize, bool indexFileExists, bool fileInUse)>) ((a, _) =>
      {
        isInitialized.SetValue(true, LiveSettingsRecentSnapshotsStorage.ourReadonlyToken);
        ISignal<RecentSnapshotStorageChange> myChangedSignal = this.myChangedSignal;
        if (myChangedSignal == null)
          return;
        myChangedSignal.Fire(new RecentSnapshotStorageChange(new LiveRecentSnapshot[1]
        {
          snapshot
        }, Enumerable.Empty<LiveRecentSnapshot>(), Enumerable.Empty<string>()));
      }));
      // Triggers the first file check right away; without it the file-derived properties would
      // stay unset until the path changed or a refresh was requested.
      indexUpdateChanger.Raise();
      // Same fallback as in ReadSnapshot: a default access date is replaced by the start time.
      if (settingsKey.LastAccessDateUtc == new DateTime())
        snapshot.LastAccessDate.Value = snapshot.StartTimeUtc;
      return snapshot;

      // Exceptions are swallowed through CatchIgnore, so a failing size read does not break the
      // pipeline.
      long CalculateSnapshotSize(FileSystemPath indexFilePath) => this.myLogger.CatchIgnore<long>(() => RecentSnapshot.CalculateSize(indexFilePath));

      bool FileExists(FileSystemPath filePath) => this.myLogger.CatchIgnore<bool>(() => RecentSnapshot.IndexFileExists(filePath));

      // In use means the file exists, access is checked, and it is either open in a viewer or
      // reported in use; any exception gives null, which is treated as in use.
      bool TryCheckFileInUse(FileSystemPath filePath)
      {
        bool? inUse = this.myLogger.CatchIgnore<bool?>(() => RecentSnapshot.IndexFileExists(filePath) && SnapshotAccessUtils.CheckAccess(filePath, false) && (this.IsOpenedInViewer(filePath) || RecentSnapshot.IndexFileInUse(filePath)));
        return inUse ?? true;
      }
    }

    /// <summary>
    /// First moves any comma-joined Modules string into child entries, then enumerates the child
    /// entries.
    /// </summary>
    private IEnumerable<string> ReadModules(RecentSnapshotSettingsKey settingsKey)
    {
      if (!StringUtil.IsNullOrEmpty(settingsKey.Modules))
        this.FixModules(settingsKey);
      return this.ReadModules(settingsKey.Id);
    }

    /// <summary>
    /// Lazy iterator: the module entries under the snapshot id are read only when the result is
    /// enumerated.
    /// </summary>
    private IEnumerable<string> ReadModules(string recentSnapshotId)
    {
      Dictionary<Type, object> indexDefinition = SettingsExtension.ParentIndex<RecentSnapshotSettingsKey>(recentSnapshotId);
      foreach (RecentSnapshotModulesKey moduleEntry in this.mySnapshotsLiveFile.GetAllEntries<RecentSnapshotModulesKey>(indexDefinition, false))
        yield return moduleEntry.Module;
    }

    /// <summary>
    /// Splits the comma-joined field into one child entry per module, e.g. "a.dll,b.dll" gives two
    /// entries, then clears the field and writes the entry back so this runs once.
    /// </summary>
    private void FixModules(RecentSnapshotSettingsKey settingsKey)
    {
      if (StringUtil.IsNullOrEmpty(settingsKey.Modules))
        return;
      foreach (string module in settingsKey.Modules.Split(','))
        this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotModulesKey>(GuidIndex.NewGuid(), SettingsExtension.ParentIndex<RecentSnapshotSettingsKey>(settingsKey.Id)).SetEntry(new RecentSnapshotModulesKey()
        {
          Module = module
        });
      settingsKey.Modules = string.Empty;
      this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotSettingsKey>(settingsKey.Id, null).SetEntry(settingsKey);
    }

    /// <summary>
    /// A null path is never temporary; a stored Saved or Temporary state decides directly; state
    /// None decides by file location.
    /// </summary>
    private bool IsTemporary(FileSystemPath filePath, RecentSnapshotState state)
    {
      if (filePath == (FileSystemPath) null)
        return false;
      switch (state)
      {
        case RecentSnapshotState.None:
          // With state None the file is temporary when it lies under the current snapshot store or
          // any old store; this requires the storage settings provider, and errors are handled
          // through CatchSilent.
          return this.myStorageSettings != null ? this.myLogger.CatchSilent<bool>((Func<bool>) (() => this.IsFileInFolder(filePath, this.myStorageSettings.CurrentSnapshotsStore.Value) || this.myStorageSettings.OldStorePaths.Value.Any<FileSystemPath>((Func<FileSystemPath, bool>) (store => this.IsFileInFolder(filePath, store))))) : throw new ArgumentNullException();
        case RecentSnapshotState.Temporary:
          return true;
        case RecentSnapshotState.Saved:
          return false;
        default:
          throw new ArgumentOutOfRangeException(nameof (state), state, (string) null);
      }
    }

    private bool IsFileInFolder(FileSystemPath filePath, FileSystemPath folderPath)
    {
      // Any ancestor folder counts, so a file nested deeper below the store folder is still inside
      // it.
      return filePath != (FileSystemPath) null && filePath.GetParentDirectories().Any<FileSystemPath>((Func<FileSystemPath, bool>) (folder => folder == folderPath));
    }

    private long CalculateSize(FileSystemPath indexFilePath)
    {
      // Sums lengths of files in the index file's folder whose names begin with its name, e.g.
      // x.dtp matches x.dtp and x.dtp.0001; a null path gives 0.
      return indexFilePath == (FileSystemPath) null ? 0L : ((IEnumerable<FileSystemPath>) indexFilePath.Directory.GetChildFiles(indexFilePath.Name + "*")).Aggregate<FileSystemPath, long>(0L, (Func<long, FileSystemPath, long>) ((size, file) => size + file.GetFileLength()));
    }

    /// <summary>
    /// True when any changed entry in the key is ShowInList or State; changes to other fields are
    /// not considered interesting.
    /// </summary>
    private bool HasInterestedChange(SettingsStoreChangeArgs.SettingsKeyInstance arg)
    {
      string[] interestedProperties = new string[2]
      {
        "ShowInList",
        "State"
      };
      return arg.Entries.Any<SettingsStoreChangeArgs.SettingsEntryInstance>((Func<SettingsStoreChangeArgs.SettingsEntryInstance, bool>) (entry => ((IReadOnlyCollection<string>) interestedProperties).Contains<string>(entry.SettingsEntry.LocalName)));
    }

    [CanBeNull]
    private ProfileConfiguration TryReadProfileConfiguration(string xml)
    {
      // A null result means the XML could not be turned into a configuration; callers pass that
      // null through.
      return this.myConfigurationDeserializer.TryDeserializeProfileConfiguration(xml);
    }

    /// <summary>
    /// Builds the path in the global host folder: dotTrace/recentSnapshots.model for the name
    /// alone, or recentSnapshots.x.model when the prefix is x.
    /// </summary>
    private static FileSystemPath GetModelFilePath([NotNull] HostInfo hostInfo, [NotNull, Localizable(false)] string fileName, string namePrefix = null)
    {
      if (hostInfo == null)
        throw new ArgumentNullException(nameof (hostInfo));
      if (StringUtil.IsNullOrEmpty(fileName))
        throw new ArgumentNullException(nameof (fileName));
      RelativePath relativePath = RelativePath.Parse("dotTrace");
      relativePath = StringUtil.IsNullOrEmpty(namePrefix) ? relativePath / (fileName + ".model") : relativePath / (fileName + "." + namePrefix + ".model");
      return CompanyGlobalHostFolderLocations.GetHostFolder(hostInfo, HostFolderLifetime.Global) / relativePath;
    }

    private void FixRecentSnapshotId(RecentSnapshotSettingsKey snapshotSettingsKey)
    {
      // Only entries without an id are changed; they take their index file's full path, matching
      // the id ReadSnapshot reports for them.
      if (!StringUtil.IsNullOrEmpty(snapshotSettingsKey.Id))
        return;
      snapshotSettingsKey.Id = snapshotSettingsKey.IndexFilePath.FullPath;
    }

    /// <summary>
    /// Deletes an entry that is null, has no path or no extension, or has no id while a path-index
    /// key for the same path exists; returns whether it deleted.
    /// </summary>
    private bool CleanupRecentSnapshot(
      IIndexedKey<RecentSnapshotSettingsKey> indexedKey,
      RecentSnapshotSettingsKey entry)
    {
      if (entry == null || entry.IndexFilePath == (FileSystemPath) null || StringUtil.IsNullOrEmpty(entry.IndexFilePath.ExtensionNoDot))
      {
        indexedKey.Delete();
        return true;
      }
      if (!(StringUtil.IsNullOrEmpty(entry.Id) && this.mySnapshotsLiveFile.IsIndexedKeyDefined<RecentSnapshotIndexFilePathSettingsKey>(entry.IndexFilePath.FullPath, null)))
        return false;
      indexedKey.Delete();
      return true;
    }

    /// <summary>
    /// Repairs the loaded entries in three passes: drop invalid ones, drop duplicates per path,
    /// then add path-index keys that are absent. It removes from snapshotInfos as well as from the
    /// file, so the caller only builds snapshots from what survives.
    /// </summary>
    private void CleanupRecentSnapshots(
      List<(IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration)> snapshotInfos,
      HashSet<string> recentSnapshotIndexFilePathSettingsKeys)
    {
      // Iterates over a copy because entries are removed from the list inside the loop.
      foreach ((IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration) in snapshotInfos.ToArray())
      {
        // Invalid means no entry, no index path, or a path without an extension; such entries are
        // deleted from the file.
        if (settingsKey == null || settingsKey.IndexFilePath == (FileSystemPath) null || StringUtil.IsNullOrEmpty(settingsKey.IndexFilePath.ExtensionNoDot))
        {
          snapshotInfo.Delete();
          snapshotInfos.Remove((snapshotInfo, settingsKey, configuration));
        }
      }
      // After the first pass every entry has a path, so grouping by it is safe; only paths shared
      // by two or more entries are handled.
      foreach (IGrouping<FileSystemPath, (IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration)> duplicates in snapshotInfos.GroupBy(a => a.settingsKey.IndexFilePath).Where(a => !a.IsSingle()).ToArray())
      {
        (IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration) kept = duplicates.FirstOrDefault(a => !StringUtil.IsNullOrEmpty(a.settingsKey.Id));
        IIndexedKey<RecentSnapshotSettingsKey> keptKey = kept.snapshotInfo;
        RecentSnapshotSettingsKey keptSettingsKey = kept.settingsKey;
        ProfileConfiguration keptConfiguration = kept.configuration;
        // Skips the group when no duplicate has an id, so entries all lacking ids are left in
        // place.
        if (keptKey != null || keptSettingsKey != null || !(keptConfiguration == (ProfileConfiguration) null))
        {
          foreach ((IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration) duplicate in duplicates.ToArray())
          {
            // Every entry in the group other than the kept one is deleted from the file and the
            // list.
            if (duplicate.snapshotInfo != keptKey || duplicate.settingsKey != keptSettingsKey || !(duplicate.configuration == keptConfiguration))
            {
              duplicate.snapshotInfo.Delete();
              snapshotInfos.Remove(duplicate);
            }
          }
        }
      }
      // Uses the path set captured before cleanup; each surviving entry whose path had no
      // path-index key gets one pointing at its id.
      foreach ((IIndexedKey<RecentSnapshotSettingsKey> snapshotInfo, RecentSnapshotSettingsKey settingsKey, ProfileConfiguration configuration) in snapshotInfos)
      {
        if (!recentSnapshotIndexFilePathSettingsKeys.Contains(settingsKey.IndexFilePath.FullPath))
        {
          IIndexedKey<RecentSnapshotIndexFilePathSettingsKey> key = this.mySnapshotsLiveFile.CreateIndexedKey<RecentSnapshotIndexFilePathSettingsKey>(settingsKey.IndexFilePath.FullPath, null);
          RecentSnapshotIndexFilePathSettingsKey snapshotFilePathSettingsKey = key.GetEntry();
          snapshotFilePathSettingsKey.RecentSnapshotId = settingsKey.Id;
          key.SetEntry(snapshotFilePathSettingsKey);
        }
      }
    }
  }
}
