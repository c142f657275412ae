/*
 * Maps the process command line onto worker options. If mapping yields null, the generated help
 * text is printed and the process exits with code -1, so callers only ever receive a mapped
 * result.
 */
using System;
using JetBrains.Util.CommandLineMapper.CLI;
using Rider.SqlProj.Shared;

namespace Rider.SqlProj.Worker.Startup.CommandLine
{
  internal static class CommandArgsParser
  {
    public static SqlProjWorkerOptions Parse()
    {
      var parser = Parser.Universal(Environment.CommandLine);
      var mapper = Mapper.Default<SqlProjWorkerOptions>(parser);
      var mappedCommandLine = mapper.Map(parser);

      if (mappedCommandLine != null)
        return mappedCommandLine;
      
      Console.WriteLine(mapper.HelpGenerator.GenerateHelp());
      
      Environment.Exit(-1);
      
      return mappedCommandLine;
    }
  }
}
