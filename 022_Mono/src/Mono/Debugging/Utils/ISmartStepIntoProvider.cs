/*
 * Gets smart step-into information for the thread with the given id.
 */
using Mono.Debugging.Client;
namespace Mono.Debugging.Utils
{
  public interface ISmartStepIntoProvider
  {
    SmartStepIntoInfo GetSmartStepIntoInfo(long threadId);
  }
}
