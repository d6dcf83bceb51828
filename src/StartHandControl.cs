using UnityEngine;

/// <summary>
/// The start-hand presets of the cheat mode. Minimal (issue 14): MjGameControl only shows it; issue 15 writes the presets.
/// </summary>
public class StartHandControl : MBehaviour {
}
