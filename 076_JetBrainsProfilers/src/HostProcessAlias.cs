// The host process that started the off-screen application (the IDE or another host): the launcher
// names it without its namespace; it is part 023's HostProcess, which stands in the host's
// namespace beside a window management model of 023's generation that the launcher must not see.
global using HostProcess = JetBrains.AvaloniaExternal.Host.HostProcess;
