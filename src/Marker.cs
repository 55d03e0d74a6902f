/*
 * Debug trail: every frame it draws a line from last frame's position to the current one in Color
 * and keeps it for TimeToRemainOnScene seconds.
 */
using DeadlyRun.Game.Players.Store;
using JetBrains.Annotations;
using UnityEngine;
using Debug = UnityEngine.Debug;

[UsedImplicitly]
public class Marker : MonoBehaviour {
    public Color Color              = Color.red;
    public float TimeToRemainOnScene = 1;
    private Vector3 prevPosition;

    private void Awake() {
        prevPosition = transform.position;
    }

    public void Update() {
        Debug.DrawLine( transform.position, prevPosition, Color, TimeToRemainOnScene );
        prevPosition = transform.position;
    }
}
