using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Ijent;

/// <summary>
/// The zone of the backend's access to remote environments through the agent; the backend's
/// feature activator turns it on where remote environments are supported.
/// </summary>
[ZoneDefinition]
public interface IIjentZone : IZone;
