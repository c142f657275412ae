/*
 * Enables usage statistics for the frontend product and supplies the built-in event metadata,
 * which is read from an embedded resource. The product code comes from an environment variable
 * read once, when the component is constructed.
 */
using System;
using System.IO;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.UsageStatistics.FUS;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UsageStatistics
{
  [ShellComponent]
  public class RiderStatisticsActivator : StatisticsActivator
  {
    private readonly ILogger myLogger;

    public RiderStatisticsActivator(ILogger logger)
    {
      // Read once at construction; if the variable is absent the product code stays null.
      ProductCode = Environment.GetEnvironmentVariable("MELBETRA_FRONT_PRODUCT_CODE");
      myLogger = logger;
    }

    public override bool IsActive => true;
    public override string ProductCode { get; }

    public override Stream GetBuiltInMetadataStream(Lifetime lifetime, string recorderId)
    {
      // Only the "FUS" recorder has built-in metadata; any other recorder gets null.
      if (recorderId != "FUS")
        return null;

      var manifestResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(GetManifestResourcePath());
      if (manifestResource == null)
      {
        myLogger.Error("Cannot find manifest resource stream");
        return null;
      }

      // The stream is disposed when the caller's lifetime ends, so callers must not dispose it
      // themselves or use it afterwards.
      lifetime.AddDispose(manifestResource);
      return manifestResource;
    }

    protected virtual string GetManifestResourcePath()
    {
      return "JetBrains.Rider.Backend.Features.UsageStatistics.RD.json";
    }
  }
}
