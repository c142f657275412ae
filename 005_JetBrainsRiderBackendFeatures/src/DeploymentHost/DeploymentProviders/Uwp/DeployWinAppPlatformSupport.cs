/*
 * Copies files into a layout directory and records each copied source's UTC modification time in a
 * "Modified" child of the XML element it was built with. AppxPackageFile retries the copy on
 * IOException and reports each failed attempt as a warning through a callback. AppXManifest copies
 * once and hashes its source with SHA-256 when it is constructed. Both keep the Modified property
 * in step with the XML: with no prior value a new element is appended, otherwise existing
 * "Modified" children are rewritten.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
  public class AppxPackageFile
  {
    /// <summary>
    /// Counts every attempt, including the first, so a copy that keeps failing gives nine warnings
    /// and nine one-second waits before the final exception.
    /// </summary>
    private const int COPY_MAX_ATTEMPT_COUNT = 10;

    public FileSystemPath Source { get; }

    public RelativePath PackagePath { get; }

    public DateTime? Modified { get; private set; }

    private readonly XElement myXElement;
    /// <summary>
    /// The logger is fetched under AppXManifest's type, so this class logs under that category.
    /// </summary>
    private readonly ILogger myLogger = Logger.GetLogger<AppXManifest>();
    private readonly Action<AppxRecipe.Message> myOutputConsumer;

    public AppxPackageFile(FileSystemPath source, RelativePath packagePath, DateTime? modified,
      XElement xElement, Action<AppxRecipe.Message> outputConsumer)
    {
      Source = source;
      PackagePath = packagePath;
      Modified = modified;
      myXElement = xElement;
      myOutputConsumer = outputConsumer;
    }

    public async Task Deploy(FileSystemPath layoutDir)
    {
      myLogger.Verbose($"Copying {Source.Name}");

      var destination = layoutDir / PackagePath;

      // Creating the target folder first keeps a copy into a nested package path from failing on a
      // missing directory.
      destination.Directory.CreateDirectory();

      await CopyWithRetry(destination);

      // The time comes from the source file, not the copied destination, so it records when the
      // input last changed.
      var modified = Source.FileModificationTimeUtc;
      UpdateModifiedElement(modified);
    }

    private async Task CopyWithRetry(FileSystemPath destination)
    {
      for (var i = 0; i < COPY_MAX_ATTEMPT_COUNT; i++)
      {
        try
        {
          Source.Copy(destination, true);
          break;
        }
        catch (IOException)
        {
          // Attempt index i is reported as i + 1, so the first failure reads as attempt 1; on the
          // last index a new IOException naming only the source is thrown instead of retrying.
          if (i < COPY_MAX_ATTEMPT_COUNT - 1)
          {
            myOutputConsumer.Invoke(new AppxRecipe.Message(string.Format(Strings.UwpDeploy_UnableToCopyAttempt_Message, i + 1, Source), AppxRecipe.Message.MessageKind.Warning));
            await Task.Delay(1000);
          }
          else
            throw new IOException(string.Format(Strings.UwpDeploy_UnableToCopy_Message, Source));
        }
      }
    }

    public void UpdateModificationDateFrom(DateTime modified)
    {
      UpdateModifiedElement(modified);
    }

    private void UpdateModifiedElement(DateTime modified)
    {
      // Invariant culture with no zone suffix, to millisecond precision: a time of 14:05:09.042
      // gives "T14:05:09.042".
      var modifiedCulture = modified.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);

      // A null Modified means no element exists yet, so one is added in the parent's namespace;
      // from then on later calls take the rewrite path.
      if (!Modified.HasValue)
      {
        var xElement = new XElement(XName.Get("Modified", myXElement.Name.NamespaceName), modifiedCulture);
        myXElement.Add(xElement);
        Modified = modified;
        return;
      }

      var elements = myXElement.Elements();

      // Matching is by local name only, so every "Modified" child is rewritten whatever its
      // namespace; if none exists, only the property changes.
      foreach (var xElement in elements)
      {
        if (xElement.Name.LocalName == "Modified")
        {
          xElement.Value = modifiedCulture;
        }
      }
      Modified = modified;
    }
  }

  public class AppXManifest
  {
    private readonly XElement myXElement;
    public FileSystemPath Source { get; }
    public RelativePath PackagePath { get; }
    public bool ReRegisterAppIfChanged { get; }

    public DateTime? Modified { get; private set; }
    public string Checksum { get; }

    private readonly ILogger myLogger = Logger.GetLogger<AppXManifest>();

    public AppXManifest([NotNull] FileSystemPath source, [NotNull] RelativePath packagePath,
      bool reRegisterAppIfChanged, DateTime? modified, [NotNull] XElement xElement)
    {
      Source = source;
      PackagePath = packagePath;
      ReRegisterAppIfChanged = reRegisterAppIfChanged;
      Modified = modified;
      // The hash is computed eagerly, so the source must be readable at construction and a read
      // error surfaces from the constructor.
      Checksum = CalculateChecksum(Source);
      myXElement = xElement;
    }

    public void Deploy(FileSystemPath layoutDir)
    {
      myLogger.Verbose($"Copying {Source.Name}");

      var destination = layoutDir / PackagePath;

      destination.Directory.CreateDirectory();

      // Unlike AppxPackageFile, there is a single copy attempt with no retry.
      Source.Copy(destination, recursively: true);

      var modified = Source.FileModificationTimeUtc;

      var modifiedCulture = modified.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
      if (!Modified.HasValue)
      {
        var xElement = new XElement(XName.Get("Modified", myXElement.Name.NamespaceName), modifiedCulture);
        myXElement.Add(xElement);
      }
      else
      {
        var elements = myXElement.Elements();

        foreach (var xElement in elements)
        {
          if (xElement.Name.LocalName == "Modified")
          {
            xElement.Value = modifiedCulture;
          }
        }
      }

      Modified = modified;
    }

    private static string CalculateChecksum(FileSystemPath path)
    {
      var crypto = new SHA256CryptoServiceProvider();
      using (var stream = File.OpenRead(path.FileAccessPath))
      {
        var hashBytes = crypto.ComputeHash(stream);
        var result = new StringBuilder();
        // Each byte becomes two uppercase hex digits (10 gives "0A"), so the 32-byte hash yields
        // 64 characters.
        foreach (var b in hashBytes)
          result.Append(b.ToString("X02", CultureInfo.InvariantCulture));
        return result.ToString();
      }
    }
  }
}
