// Stand-in for the vendor platform's IQuerySession: a session that sends the AI assistant a request
// and gives back its answer.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public interface IQuerySession
  {
    Task<string> Query(Lifetime lifetime, string request);
  }
}
