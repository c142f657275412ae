// Stand-in for the vendor platform's IDebuggerTypeResolverOnHost: a solution component that finds
// the full name of a type that a debugger's expression names at a place of a source file.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Debugger.Host
{
  public interface IDebuggerTypeResolverOnHost
  {
    Task<string> ResolveType(Lifetime lifetime, string identifier, string fileName, int line, int column);
  }
}
