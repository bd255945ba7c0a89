/*
 * Marks the tile under this object as occupied 0.1 s after it is enabled: its position leaves
 * Level.manager.freeTiles and the transform joins targetList once.
 */
using UnityEngine;

public class BusyTile : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("MakeBusy", 0.1f);
    }

    public void MakeBusy()
    {
        Level.manager.freeTiles.Remove(transform.position);
        if (!Level.manager.targetList.Contains(transform)) {
            Level.manager.targetList.Add(transform);
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = GizmoManager.busyTile;
        // Lifted half a unit so the unit cube sits on top of the tile.
        Gizmos.DrawCube(transform.position + new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1));
    }
}
