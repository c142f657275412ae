/*
 * Supplies the values that the usage-statistics event log needs, reading each one from process
 * environment variables: salt, session id, build number and bucket. The build number is read once,
 * in the constructor, and cached. The other values are read again on each call. Each provider
 * returns null when its variable is unset, except the bucket, which falls back to the base
 * implementation.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.JetBrainsShared;
using JetBrains.Application.Settings;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.UsageStatistics.FUS;
using JetBrains.UsageStatistics.FUS.EventLog;

namespace JetBrains.Rider.Backend.Features.UsageStatistics
{
  [ShellComponent]
  public class RiderEventLogConfigurationValueProvider : EventLogConfigurationValueProvider
  {
    private readonly string myBuildNumber;

    public override byte[] ProvideSalt(string recorderId)
    {
      var value = Environment.GetEnvironmentVariable("MELBETRA_FUS_SALT");
      // An unset variable yields a null salt. A value that is set but not valid base64 makes
      // Convert.FromBase64String throw a FormatException.
      return value == null ? null : Convert.FromBase64String(value);
    }

    public override string ProvideBuildNumber()
    {
      return myBuildNumber;
    }

    public override string ProvideSessionId(string recorderId)
    {
      // Only the "FUS" recorder is expected here, and the same session variable is returned for
      // it.
      Assertion.Assert("FUS".Equals(recorderId), "'FUS'.Equals(recorderId)");
      return Environment.GetEnvironmentVariable("MELBETRA_FUS_SESSION");
    }

    public RiderEventLogConfigurationValueProvider(DataAccess dataAccess) : base(dataAccess)
    {
      myBuildNumber = Environment.GetEnvironmentVariable("MELBETRA_FUS_BUILD");
    }

    public override int? ProvideBucket()
    {
      var value = Environment.GetEnvironmentVariable("MELBETRA_FUS_BUCKET");
      // Example: "7" gives 7. A value of "abc", or no variable at all, defers to
      // base.ProvideBucket().
      return value != null && int.TryParse(value, out int bucket) ? bucket : base.ProvideBucket();
    }
  }
}
