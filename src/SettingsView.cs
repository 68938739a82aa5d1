using UnityEngine;

/// <summary>
/// The settings canvas; NeonShiftView holds it, and the controller drives its panel.
/// </summary>
public class SettingsView : NeonShiftElement
{
}
