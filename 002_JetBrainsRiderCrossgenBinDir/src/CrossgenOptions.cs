/*
 * Declares the tool's command-line options, each bound to a long name and a one-letter alias, with
 * help text that Main prints when mapping fails.
 */
using System.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.CommandLineMapper;
using JetBrains.Util.CommandLineMapper.Attributes;

namespace JetBrains.Rider.CrossgenBinDir
{
  [AppName("CrossgenBinDir")]
  public class CrossgenOptions
  {
    [DirectoryOption("out", Alias = "o", HelpText = "Where to store crossgenned assemblies. %BinDir%/NI by default")]
    public FileSystemPath OutDir { get; set; }

    /// <summary>
    /// Left at zero when omitted, in which case Main substitutes the processor count.
    /// </summary>
    [IntOption("threads", Alias = "t", HelpText = "How many crossgen proccesses will be run simultaneously")]
    public int Parallelism { get; set; }
    
    [EnumOption("priority", typeof(ProcessPriorityClass), Alias = "p", HelpText = "Priority of crossgen proccess", DefaultValue = ProcessPriorityClass.Normal)]
    public ProcessPriorityClass Priority { get; set; }
    
    /// <summary>
    /// When set, the input directory is copied to the output first, and the flag is also passed to
    /// every crossgen run.
    /// </summary>
    [BoolOption("full", Alias = "f", HelpText = "Should output contain full bin dir or crossgenned assemblies only")]
    public bool FullBinDir { get; set; }
    
    
    [DirectoryOption("input", Alias = "i", HelpText = "BinDir to crossgen")]
    public FileSystemPath BinDir { get; set; }
  }
}
