/*
 * Places monitoring storage in a DPA_Monitoring subfolder of the solution's cache folder. It
 * rejects a null cache service and logs the chosen path once, at construction.
 */
using System;
using DPA.Core.Storage;
using DPA.Core.Storage.Impl;
using JetBrains.Annotations;
using JetBrains.ProjectModel.Caches;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Rider.Monitoring {
  public class MonitoringStorageLocation : IStorageLocation {
    public MonitoringStorageLocation([NotNull] ISolutionCaches solutionCaches) {
      if (solutionCaches == null) throw new ArgumentNullException(nameof(solutionCaches));
      Directory = solutionCaches.GetCacheFolder()/"DPA_Monitoring";
      Logger.GetLogger<StorageLocation>().Info($"Storage location: {Directory}");
    }
    public FileSystemPath Directory { get; }
  }
}
