/*
 * Sizes a ditch and a slider that crosses it between its inner edges. This runs once in Start
 * during play, and on every Update while the editor is not playing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SlidingObstacle : MonoBehaviour {
  [SerializeField] SlidingObstacleDitch ditch;
  [SerializeField] DeadlyRun.UI.Game.Items.MovingItem slider;
  public float Width;
  public float Time;

  float minWidth = 2.81f;
  [SerializeField] float sliderOffset = 0.8f;

  void Start() {
    // The ditch's own minimum replaces the default here.
    minWidth = ditch.minWidth;
    Width = Mathf.Max(minWidth, Width);
    ditch.Width = Width;
    ditch.Update();
    var localPosition = slider.transform.localPosition;
    // For example, Width 6 with offset 0.8 puts the slider at -2.2 and gives it an offset of 4.4,
    // so it ends at 2.2.
    slider.transform.localPosition = new Vector3(
      -Width/2f + sliderOffset, localPosition.y, localPosition.z
    );
    slider.MovingOffset = new Vector2(Width-2f*sliderOffset, 0);
    slider.MovingDuration = Time;
  }
  
  [System.Diagnostics.Conditional("UNITY_EDITOR")] void Update() {
    // Play mode uses only the values set in Start.
    if (Application.isPlaying) return;
    Width = Mathf.Max(minWidth, Width);
    ditch.Width = Width;
    ditch.Update();
    var localPosition = slider.transform.localPosition;
    slider.transform.localPosition = new Vector3(
      -Width/2f + sliderOffset, localPosition.y, localPosition.z
    );
    slider.MovingOffset = new Vector2(Width-2f*sliderOffset, 0);
    slider.MovingDuration = Time;
  }
}
