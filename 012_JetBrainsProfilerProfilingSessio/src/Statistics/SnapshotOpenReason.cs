using System;
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Profiler.ProfilingSessions.Statistics
{
  /// <summary>
  /// Each instance stands for one fixed code; instances exist only as the static fields below, so
  /// reference equality and record equality agree on the code.
  /// </summary>
  public record SnapshotOpenReason
  {
    // Unknown and Rider reasons were shared between VS and Rider
    // Unknown = u
    // Rider = r

    public static readonly SnapshotOpenReason Unknown = new SnapshotOpenReason("u");

    //The snapshot was opened using "Open" dialog (not MRU).
    public static readonly SnapshotOpenReason AbOpenDialog = new SnapshotOpenReason("d");

    //The snapshot was opened using drag and drop in Attach/Detach window.
    public static readonly SnapshotOpenReason AbDragNDrop = new SnapshotOpenReason("dnd");

    //The snapshot was opened using "Open result" button in Attach/Detach or "Open snapshot" button in Standalone.  
    public static readonly SnapshotOpenReason AbFromSession = new SnapshotOpenReason("sf");

    //The snapshot is opened immediately after successful profiling from dotMemory Attach/Detached.
    public static readonly SnapshotOpenReason AbAfterProfiling = new SnapshotOpenReason("ln");

    //The snapshot was opened from "Saved snapshots" list of VS plugin.  
    public static readonly SnapshotOpenReason VSSnapshotList = new SnapshotOpenReason("vsl");

    //The snapshot is opened immediately after successful profiling from dotMemory VS plugin.
    public static readonly SnapshotOpenReason VSAfterProfiling = new SnapshotOpenReason("vsp");

    //The snapshot was opened from MRU “Open” dialog of VS plugin.
    public static readonly SnapshotOpenReason VSOpenDialog = new SnapshotOpenReason("vsd");

    //The snapshot was opened from MRU “Open”.
    public static readonly SnapshotOpenReason VS = new SnapshotOpenReason("vs");

    //The snapshot was opened from “Saved snapshots” list of dotTrace/dotMemory Rider plugin. 
    public static readonly SnapshotOpenReason RiderSnapshotList = new SnapshotOpenReason("rsl");

    //The snapshot was opened from Run Controller tab (snapshot is saved to default standalone location). 
    public static readonly SnapshotOpenReason RiderOpenFromController = new SnapshotOpenReason("rctr");

    //The snapshot was opened from "Open" dialog of the plugin. 
    public static readonly SnapshotOpenReason RiderOpenDialog = new SnapshotOpenReason("rd");

    //The snapshot was opened from "Open" dialog or the list of recently opened snaphots (MRU). 
    public static readonly SnapshotOpenReason Rider = new SnapshotOpenReason("r");

    //The snapshot was opened in dotMemory/dotTrace standalone using “Open” dialog (only if it was not auto-opened right after profiling).
    public static readonly SnapshotOpenReason ViewerOpenDialog = new SnapshotOpenReason("td");

    /// <summary>
    /// Declared after all the reason fields, so during their initialization ourLog is still null;
    /// Parse runs later and can use it.
    /// </summary>
    static readonly ILogger ourLog = JetBrains.Util.Logging.Logger.GetLogger<SnapshotOpenReason>();

    [NotNull]
    private readonly String bx;

    /// <summary>
    /// Built lazily by the constructor because field initializers run in textual order and this
    /// field comes after the instances that fill it.
    /// </summary>
    private static Dictionary<String, SnapshotOpenReason> ourCodeToObj;

    /// <summary>
    /// Registers the code. Two fields sharing a code make Add throw, which fails the type
    /// initializer.
    /// </summary>
    SnapshotOpenReason([Localizable(false)] [NotNull] String code)
    {
      bx = code;
      (ourCodeToObj ?? (ourCodeToObj = new Dictionary<String, SnapshotOpenReason>(StringComparer.Ordinal))).Add(code, this);
    }

    private String Code
    {
      get { return bx; }
    }

    public override string ToString()
    {
      return Code;
    }

    /// <summary>
    /// Maps a stored code back to its instance. Null returns Unknown without logging; an
    /// unrecognised code is logged as an error and also returns Unknown, so callers never get null.
    /// </summary>
    public static SnapshotOpenReason Parse([NotNull] String code)
    {
      if (code == null)
        return Unknown;
      // Ordinal comparison: "VS" does not match "vs".
      if (ourCodeToObj.TryGetValue(code, out var val))
        return val;
      ourLog.Error("Unknown SnapshotOpenReason code: " + code);
      return Unknown;
    }
  }
}
