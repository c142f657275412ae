/*
 * Reads assembly-level custom attributes of a debugged module to tell whether its
 * DebuggableAttribute marks it as built with optimizations disabled. It also provides a
 * thread-safe cache that maps objects to per-object info. The cache keys each object through
 * GetKey and builds its info with CreateObjectInfo on first request. Each entry gets its own
 * lifetime nested in the holder's lifetime, so removing an entry or ending the holder ends that
 * entry's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.EditAndContinue;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using Mono.Debugging.MetadataLite;

namespace Mono.Debugging.Client.AppDomainsInfo
{
  public static class ModuleInfoEx
  {
    public static bool? IsRoslynCompiledAsDebugFriendly(this IModuleInfo info)
    {
      // Only the first matching attribute is considered; when there is none, the parse step is
      // skipped and the result is false.
      var attribute = info.GetAssemblyAttributes(typeof(DebuggableAttribute).FullName).ToArray().FirstOrDefault();
      var firstOrDefault = (attribute == null ? null : JetMetadataLite.CustomAttributeInfo.TryParseKnownAttribute(JetMetadataLite.JetMetadataToLite.ToLite(attribute))) as DebuggableAttribute;

      // Both the Default and DisableOptimizations bits must be set: flags holding Default alone
      // give false, while Default plus DisableOptimizations give true.
      return firstOrDefault != null && (firstOrDefault.DebuggingFlags & (DebuggableAttribute.DebuggingModes.Default | DebuggableAttribute.DebuggingModes.DisableOptimizations)) == (DebuggableAttribute.DebuggingModes.Default | DebuggableAttribute.DebuggingModes.DisableOptimizations);
    }

    /// <summary>
    /// Tries sources in order: the full assembly, then metadata read from the assembly file on
    /// disk, then attributes already on the loaded assembly; otherwise it logs a warning and
    /// returns an empty array.
    /// </summary>
    public static IEnumerable<IMetadataCustomAttribute> GetAssemblyAttributes(this IModuleInfo info, string attributeFullName, ILogger? logger = null)
    {
      var metadata = info.Metadata;
      if (metadata == null)
      {
        logger.Warn($"Can't obtain metadata of {info.Mvid} module");
        return Array.Empty<IMetadataCustomAttribute>();
      }

      // We can process attributes for full assemblies (debugged assembly signature can be different)
      // But we can't load full assemblies for dynamic ones. In this case we will check it later, and process
      // Just attributes which belong to signature assemblies (They will be the same for any mvid).
      // In another situation (data assemblies), we don't have enough data to process attributes anyway.

      if (metadata.IsFullAssembly)
      {
        return metadata.MetadataAssembly.GetCustomAttributes(attributeFullName);
      }

      var assemblyLocation = metadata.AssemblyLocation;
      // We can process attributes for assemblies which have all necessary information
      if (assemblyLocation.AssemblyPhysicalPath?.Exists == FileSystemPath.Existence.File)
      {
        // Reading the file is wrapped so that a thrown error is logged and yields null; the access
        // is disposed when the method returns, after ToArray has materialized the attributes.
        using var access = logger.CatchAsAlgorithmError(() => metadata.MetadataAssembly.MetadataAccess.MetadataProvider.GetFromAssemblyLocation(assemblyLocation));
        if (access != null)
        {
          var token = access.GetAssemblyInfo().GetToken();

          var attributes = metadata.MetadataAssembly.GetCustomAttributes(access, token);
          // Type names and attributes are paired by position, so both sequences must list
          // attributes in the same order; for names [X, DebuggableAttribute, Y] only attributes[1]
          // is returned.
          return access.GetCustomAttributesTypeNames(token)
            .Select((item, i) =>
            {
              if(!item.FullName.EqualTo(attributeFullName))
                return null;
              return attributes[i];
            }).Where(x => x != null).ToArray();
        }
      }

      var result = metadata.MetadataAssembly.GetCustomAttributes(attributeFullName);
      if (result.Any())
      {
        // Is already loaded assemblies. Attributes don't depend on implementations here.
        logger.Warn($"It's not expected that we can obtain attributes from already loaded assemblies here");
        return result;
      }

      logger.Warn($"Can't process assembly attributes on {metadata.MetadataAssembly.AssemblyName?.FullName ?? info.Mvid.ToString()} assembly");

      return Array.Empty<IMetadataCustomAttribute>();
    }
  }

  /// <summary>
  /// Caches one info object per key; subclasses decide what the key is and how the info is built.
  /// </summary>
  public abstract class ObjectInfoHolder<TKey, TObject, TObjectInfo> where TObjectInfo : class
  {
    protected Dictionary<TKey, InfoItem<TObjectInfo>> ObjectsInfo { get; }

    protected ReaderWriterLockSlim ObjectInfoLock { get; }

    private readonly Lifetime myLifetime;

    protected ObjectInfoHolder(Lifetime lifetime, IEqualityComparer<TKey>? equalityComparer = null)
    {
      myLifetime = lifetime;
      // Recursion is allowed, so code running under the write lock, such as CreateObjectInfo, can
      // take the lock again on the same thread.
      ObjectInfoLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
      ObjectsInfo = new Dictionary<TKey, InfoItem<TObjectInfo>>(equalityComparer);

      // When the holder's lifetime ends, entries are cleared under the write lock and then the
      // lock itself is disposed.
      lifetime.OnTermination(() =>
      {
        using (ObjectInfoLock.UsingWriteLock())
        {
          ObjectsInfo.Clear();
        }

        ObjectInfoLock?.Dispose();
      });
    }

    protected TObjectInfo GetOrCreateObjectInfo([NotNull] TObject obj)
    {
      var objKey = GetKey(obj);
      // Fast path: a read lock suffices when the entry already exists.
      using (ObjectInfoLock.UsingReadLock())
      {
        if (ObjectsInfo.TryGetValue(objKey, out var objectInfo))
          return objectInfo.Value;
      }

      using var __ = ObjectInfoLock.UsingWriteLock();
      // Checked again under the write lock because another thread may have added the key between
      // releasing the read lock and taking the write lock; without this check, Add would throw on
      // the duplicate key.
      if (ObjectsInfo.TryGetValue(objKey, out var infoItem))
        return infoItem.Value;

      // The nested lifetime is handed to CreateObjectInfo, so anything bound to it ends when the
      // entry is removed or the holder terminates.
      var definition = new LifetimeDefinition(myLifetime);

      var value = CreateObjectInfo(definition.Lifetime, obj);

      infoItem = new InfoItem<TObjectInfo>(definition, value);

      ObjectsInfo.Add(objKey, infoItem);

      return infoItem.Value;
    }

    [CanBeNull]
    protected TObjectInfo TryGetObjectInfo([NotNull] TObject obj)
    {
      var appDomainKey = GetKey(obj);
      using (ObjectInfoLock.UsingReadLock())
      {
        if (ObjectsInfo.TryGetValue(appDomainKey, out var appDomain))
          return appDomain.Value;
      }

      return null;
    }

    /// <summary>
    /// Terminates the entry's lifetime before removing it; returns false when no entry exists for
    /// the key.
    /// </summary>
    protected bool RemoveObjectInfo([NotNull] TObject obj)
    {
      var appDomainKey = GetKey(obj);

      using var __ = ObjectInfoLock.UsingWriteLock();

      if (ObjectsInfo.TryGetValue(appDomainKey, out var objInfo))
      {
        objInfo.Dispose();
      }

      return ObjectsInfo.Remove(appDomainKey);
    }

    [NotNull]
    protected IEnumerable<TObjectInfo> GetAllObjectsInfo()
    {
      using var __ = ObjectInfoLock.UsingReadLock();

      // Copied to an array so callers can enumerate it after the read lock is released.
      return ObjectsInfo.Values.Select(x => x.Value).ToArray();
    }

    protected abstract TKey GetKey([NotNull] TObject obj);

    protected abstract TObjectInfo CreateObjectInfo(Lifetime lifetime, [NotNull] TObject obj);

    /// <summary>
    /// Pairs the cached value with the lifetime definition that owns it; disposing the item
    /// terminates that lifetime.
    /// </summary>
    protected readonly struct InfoItem<T> : IDisposable
    {
      private readonly LifetimeDefinition myDefinition;

      public T Value { get; }

      public InfoItem(LifetimeDefinition definition, T value)
      {
        myDefinition = definition;
        Value = value;
      }

      public void Dispose()
      {
        myDefinition.Terminate();
      }
    }
  }
}
