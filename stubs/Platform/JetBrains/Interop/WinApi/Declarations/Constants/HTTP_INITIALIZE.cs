// Stand-in for the vendor platform's HTTP_INITIALIZE: what Windows' HTTP Server API is initialized for.
using System;

namespace JetBrains.Interop.WinApi.Declarations.Constants
{
  [Flags]
  public enum HTTP_INITIALIZE : uint
  {
    HTTP_INITIALIZE_SERVER = 1,
    HTTP_INITIALIZE_CONFIG = 2
  }
}
