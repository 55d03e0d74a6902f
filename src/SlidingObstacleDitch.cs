/*
 * Builds a ditch of a given width from a left end, a stretched middle and a right end, with the
 * minimum width being the ends alone.
 */
using UnityEngine;

public class SlidingObstacleDitch : MonoBehaviour {
  [SerializeField] SpriteRenderer leftPart;
  [SerializeField] SpriteRenderer middlePart;
  [SerializeField] SpriteRenderer rightPart;
  [SerializeField] float correction = 1f;

  public float Width;
  public float minWidth = 2.88f;

  void Start() {
    // This is the two ends' combined world width, using their lossy scales.
    minWidth = leftPart.sprite.bounds.size.x * leftPart.transform.lossyScale.x 
      + rightPart.sprite.bounds.size.x * rightPart.transform.lossyScale.x;
  }

  public void Update() {
    float width = Mathf.Max(minWidth, Width);
    // Half the extra width. For example, Width 6 with minWidth 2.88 gives 1.56, so the ends sit at
    // -1.56 and 1.56.
    float middleWidth = (width - minWidth) / 2f;
    middlePart.transform.localScale = new Vector3( 
        middleWidth / correction / middlePart.transform.parent.lossyScale.x,
        middlePart.transform.localScale.y,
        middlePart.transform.localScale.z
    );
    leftPart.transform.localPosition = new Vector3(-middleWidth, 0, 0);
    rightPart.transform.localPosition = new Vector3(middleWidth, 0, 0);
  }
}
