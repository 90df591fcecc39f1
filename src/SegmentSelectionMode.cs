using UnityEngine;

/// <summary>
/// RoundRobin is value 0, so an unset field holds it.
/// </summary>
public enum SegmentSelectionMode {RoundRobin, Random};
