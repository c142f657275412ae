// Stand-in for the vendor platform's CrossgenUtil: compiles one assembly ahead of time into a
// native image by running the crossgen compiler at the given path. Here that is crossgen2 from
// the NuGet package Microsoft.NETCore.App.Crossgen2.<runtime id>, which carries its own JIT, so
// the runtime's JIT path is not handed on; the runtime's folders are its framework references.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Crossgen
{
  public class CrossgenUtil
  {
    private readonly FileSystemPath myCrossgenPath;
    private readonly List<FileSystemPath> myPlatformReferences;
    private readonly ILogger myLogger;

    public CrossgenUtil(FileSystemPath crossgenPath, FileSystemPath clrJit, List<FileSystemPath> platformReferences, ILogger logger)
    {
      myCrossgenPath = crossgenPath;
      myPlatformReferences = platformReferences;
      myLogger = logger;
    }

    // A native image made beside its IL assembly is named Name.ni.dll (or .ni.exe).
    public static bool IsNI(RelativePath path) =>
      Path.GetFileNameWithoutExtension(path.Name).EndsWith(".ni", StringComparison.OrdinalIgnoreCase);

    // Compiles the file, which lies under binDir, to the same place under outDir: under its own
    // name when it replaces the assembly there, else as its native-image name. References are the
    // assemblies of the given folders, of binDir and of the platform folders.
    public async Task Run(FileSystemPath binDir, FileSystemPath outDir, List<FileSystemPath> referenceDirectories,
      FileSystemPath file, ProcessPriorityClass priority, bool replace, Lifetime lifetime)
    {
      var target = outDir.Combine(Path.GetRelativePath(binDir.FullPath, file.FullPath));
      if (!replace)
        target = target.Parent.Combine(target.NameWithoutExtension + ".ni" + target.ExtensionWithDot);
      target.Parent.CreateDirectory();
      var temporary = target.FullPath + ".tmp";

      var start = new ProcessStartInfo(myCrossgenPath.FullPath) { RedirectStandardOutput = true, RedirectStandardError = true };
      foreach (var argument in new[] { file.FullPath, "-o", temporary, "-O" })
        start.ArgumentList.Add(argument);
      foreach (var directory in referenceDirectories.Append(binDir).Concat(myPlatformReferences).Where(x => x.ExistsDirectory).Distinct())
      {
        start.ArgumentList.Add("-r");
        start.ArgumentList.Add(Path.Combine(directory.FullPath, "*.dll"));
      }

      myLogger.Verbose($"{myCrossgenPath} {string.Join(" ", start.ArgumentList)}");
      using var process = Process.Start(start);
      try { process.PriorityClass = priority; }
      catch (InvalidOperationException) { } // it has already ended
      var output = process.StandardOutput.ReadToEndAsync();
      var errors = process.StandardError.ReadToEndAsync();
      using (lifetime.ToCancellationToken().Register(() => process.Kill()))
        await process.WaitForExitAsync();
      myLogger.Verbose(await output + await errors);
      if (process.ExitCode != 0)
        throw new InvalidOperationException($"crossgen of {file} failed with exit code {process.ExitCode}: {await output}{await errors}");
      File.Move(temporary, target.FullPath, true);
    }
  }
}
