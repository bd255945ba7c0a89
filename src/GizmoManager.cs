/*
 * Holds shared, semi-transparent colours for tile states, built from byte RGBA values.
 */
using UnityEngine;

public static class GizmoManager 
{
	public static Color tile = new Color32(255, 255, 255, 175);
	public static Color darkTile = new Color32(255, 245, 215, 125);
	public static Color firstTile = new Color32(125, 255, 0, 125);
	public static Color lastTile = new Color32(125, 255, 0, 125);
	public static Color doorTile = new Color32(0, 125, 255, 125);
	public static Color busyTile = new Color32(255, 0, 0, 125);
	/// <summary>
	/// blockedTile is a more opaque version of the busyTile red.
	/// </summary>
	public static Color blockedTile = new Color32(255, 0, 0, 175);
}
