// Stand-in for the vendor platform's IRiderExtraActionGroupToSendProvider: a component that names
// more action groups for the action group host to send to the IDE.
using System.Collections.Generic;

namespace JetBrains.RdBackend.Common.Features.Actions
{
  public interface IRiderExtraActionGroupToSendProvider
  {
    IEnumerable<string> GetGroupsToSend();
  }
}
