// The GvrConnectionState defines the set of possible output states from the
// Target controller simulator.

/// <summary>
/// Defines the set of possible output states from the target controller simulator.
/// </summary>
public enum GvrConnectionState {
  /// <summary>
  /// Disconnected is 0, so an unassigned field of this type reads as Disconnected.
  /// </summary>
  Disconnected,
  Scanning,
  Connecting,
  Connected,
  Error
}
