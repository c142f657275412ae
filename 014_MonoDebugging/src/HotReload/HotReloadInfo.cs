/*
 * Holds an id, a port, a host address string, entry points and assembly names; the lists are
 * stored by reference, as the caller passed them.
 */
using System.Collections.Generic;

namespace Mono.Debugging.HotReload
{
  public class HotReloadInfo
  {
    public int Id { get; }
    public int Port { get; }
    public string HostAddresses { get; }
    public List<EntryPoint> EntryPoints { get; }
    public List<string> Assemblies { get;  }

    public HotReloadInfo(int id, int port, string hostAddresses, List<EntryPoint> entryPoints, List<string> assemblies)
    {
      Id = id;
      HostAddresses = hostAddresses;
      Port = port;
      EntryPoints = entryPoints;
      Assemblies = assemblies;
    }

    public override string ToString()
    {
      // Only the id, port and host string appear, separated by colons, so id 3 and port 5000 print
      // as 3:5000: followed by the host string.
      return $"{Id}:{Port}:{HostAddresses}";
    }
  }
}
