/*
 * Precompiles the managed assemblies of a bin directory by running a bundled crossgen tool on each
 * one, writing the results to an output directory. Main maps the command line onto
 * CrossgenOptions, fills in defaults for the thread count and output directory, then hands
 * everything to Run. Run picks the platform-specific runtime folder under the tool's own base
 * directory and builds the lists of reference directories and JIT references. It then gathers
 * candidate .exe and .dll files from the top level of the bin directory and from its NetCore
 * subtree. It starts one task per file, and a semaphore caps how many crossgen runs proceed at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Crossgen;
using JetBrains.Util.Logging;
using static JetBrains.Util.PlatformUtil;

namespace JetBrains.Rider.CrossgenBinDir
{
  public static class CrossgenBinDirMain
  {
    /// <summary>
    /// Holds the parsed options; it is set once in Main before Run is called.
    /// </summary>
    private static CrossgenOptions ourOptions;

    public static int Main()
    {
      var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
  
      var mapper = JetBrains.Util.CommandLineMapper.CLI.Mapper.Default<CrossgenOptions>();
      var parser = JetBrains.Util.CommandLineMapper.CLI.Parser.Universal(args);

      ourOptions = mapper.Map(parser);
      // A null result means the arguments could not be mapped, so the usage text is printed and
      // exit code 1 is returned.
      if (ourOptions == null)
      {
        Console.WriteLine(mapper.HelpGenerator.GenerateHelp());
        return 1;
      }

      // Zero is the int default when no thread count is given, and it becomes the processor count;
      // for example, 8 cores allow 8 concurrent crossgen runs.
      if (ourOptions.Parallelism == 0)
        ourOptions.Parallelism = Environment.ProcessorCount;
      
      if (ourOptions.OutDir == null)
        ourOptions.OutDir = FileSystemPath.Parse(AppDomain.CurrentDomain.BaseDirectory) / "NI";

      return Run(ourOptions.BinDir, ourOptions.Parallelism, ourOptions.Priority, ourOptions.OutDir, ourOptions.FullBinDir);
    }

    private static int Run(FileSystemPath binDir, int parallelism, ProcessPriorityClass priority, FileSystemPath outDir, bool replace)
    {
      // Selects the runtime folder name, and on Unix the processor architecture decides it, so an
      // ARM64 Linux host gets "linux-arm64". Any other platform or architecture throws.
      var platform = RuntimePlatform switch
      {
        JetBrains.Util.PlatformUtil.Platform.Windows =>  "windows-x64",
        JetBrains.Util.PlatformUtil.Platform.OSX => "macos-x64",
        JetBrains.Util.PlatformUtil.Platform.Unix => ProcessorUtil.NativeArchitecture switch
        {
          JetBrains.Interop.WinApi.ProcessorArchitecture.AMD64 => "linux-x64",
          JetBrains.Interop.WinApi.ProcessorArchitecture.ARM64 => "linux-arm64",
          _ => throw new ArgumentOutOfRangeException()
        },
        _ => throw new ArgumentOutOfRangeException()
      };

      var exeSuffix = RuntimePlatform == PlatformUtil.Platform.Windows ? ".exe" : string.Empty;

      string clrJitName = RuntimePlatform switch
      {
        PlatformUtil.Platform.Windows => "clrjit.dll",
        PlatformUtil.Platform.OSX => "libclrjit.dylib",
        PlatformUtil.Platform.Unix => "libclrjit.so",
        _ => throw new ArgumentOutOfRangeException(nameof(RuntimePlatform), RuntimePlatform.ToString())
      };

      var crossgenDir = FileSystemPath.Parse(AppDomain.CurrentDomain.BaseDirectory);
      // Without an input directory, the tool's own directory is the one that gets crossgenned.
      if (binDir is null)
        binDir = crossgenDir;
      // In full mode, the whole bin directory is first copied into the output directory when the
      // two differ.
      if (replace && outDir != binDir)
        binDir.CopyDirectory(outDir, true, null);

      // Single() requires exactly one runtime version folder under Microsoft.NETCore.App and
      // throws otherwise.
      var netcoreDir = (crossgenDir / platform / "dotnet" / "shared" / "Microsoft.NETCore.App").GetDirectoryEntries("*", PathSearchFlags.ExcludeFiles).Single();

      var coreclr = netcoreDir.GetAbsolutePath();

      var clrJit = coreclr / clrJitName;
      var crossgenPath = crossgenDir / platform / "dotnet" / "tools" / $"crossgen{exeSuffix}";

      var directoriesWithReferences = new List<FileSystemPath>
      {
        crossgenDir / "NetCore",
        crossgenDir,
        crossgenDir / "nunit3",
        crossgenDir / "NUnit2",
      };

      if (!PlatformUtil.IsRunningUnderWindows)
      {
        directoriesWithReferences.AddRange((binDir / "NetCore" / "runtimes" / "unix").GetDirectoryEntries("*", PathSearchFlags.ExcludeFiles).Select(x => x.GetAbsolutePath()));
      }

      var cppJitReferences = new List<FileSystemPath>();
      
      if (!PlatformUtil.IsRunningUnderWindows)
      {
        cppJitReferences.Add(crossgenDir / "NetCore" / "runtimes" / "unix" / "lib" / "netcoreapp3.0");
      }
      
      if (PlatformUtil.IsRunningUnderWindows)
      {
        cppJitReferences.Add((crossgenDir / platform / "dotnet" / "shared" / "Microsoft.WindowsDesktop.App").GetDirectoryEntries("*", PathSearchFlags.ExcludeFiles).Single().GetAbsolutePath());
      }
      cppJitReferences.Add(coreclr);
      
      // Every subdirectory under NetCore/runtimes, at any depth, is added as a reference
      // directory.
      foreach (var dir in (binDir / "NetCore" / "runtimes").GetDirectoryEntries("*", PathSearchFlags.RecurseIntoSubdirectories | PathSearchFlags.ExcludeFiles))
      {
        directoriesWithReferences.Add(dir.GetAbsolutePath());
      }

      if (PlatformUtil.IsRunningUnderWindows)
      {
        directoriesWithReferences.Add(binDir / "x64");
      }

      var crossgen = new CrossgenUtil(crossgenPath, clrJit, cppJitReferences, Logger.GetLogger<CrossgenUtil>());

      var files = new List<DirectoryEntryData>(binDir.GetDirectoryEntries("*", PathSearchFlags.ExcludeDirectories));
      files.AddRange((binDir / "NetCore").GetDirectoryEntries("*", PathSearchFlags.RecurseIntoSubdirectories | PathSearchFlags.ExcludeDirectories));

      // Keeps only .exe and .dll files, comparing the extension case-insensitively.
      files.RemoveAll(file => !ArrayUtil.Contains(new[] { "exe", "dll" }, file.RelativePath.ExtensionNoDot, StringComparer.OrdinalIgnoreCase));

      // Drops framework-style assemblies by file-name prefix, such as System.Text.Json.dll or
      // PresentationCore.dll; this prefix check is case-sensitive.
      files.RemoveAll(file =>
      {
        var relativePath = file.RelativePath.Name;
        return relativePath.StartsWith("System.") ||
               relativePath.StartsWith("Microsoft.") ||
               relativePath.StartsWith("Windows") ||
               relativePath.StartsWith("Presentation");
      });

      var semaphore = new SemaphoreSlim(parallelism);
      
      var tasks = new List<Task>();
      foreach (var file in files)
      {
        // Files that CrossgenUtil recognises as native images are skipped.
        if (!CrossgenUtil.IsNI(file.RelativePath) && ArrayUtil.Contains(new[] { "exe", "dll" }, file.RelativePath.ExtensionNoDot, StringComparer.OrdinalIgnoreCase))
        {
          Console.WriteLine($"crossgen: {file.RelativePath}");

          Task task = Task.Run(async () =>
          {
            try
            {
              // The semaphore is sized to the parallelism value, so only that many crossgen
              // invocations run at once even though every task is started up front.
              await semaphore.WaitAsync();
              await crossgen.Run(binDir, outDir, directoriesWithReferences, file.GetAbsolutePath(),
                priority, replace, Lifetime.Eternal);
            }
            finally
            {
              semaphore.Release();
            }
          });
          tasks.Add(task);
        }
      }
      
      // Blocks until every file task completes, and an exception thrown by any of those tasks
      // surfaces here.
      Task.WhenAll(tasks).GetAwaiter().GetResult();

      return 0;
    }
  }
}
