/*
 * Moves a background against the target's motion, scaled per axis, and keeps two copies side by
 * side so the strip can repeat sideways. The original copy clones itself in Start and leads the
 * pair. Each frame, once the leader's right edge is on screen, the follower is moved to the
 * leader's right and the two swap roles.
 */
using UnityEngine;

public class SimpleParallax : MonoBehaviour {
    /// <summary>
    /// In the leading copy, firstItem is itself and secondItem is the other copy.
    /// </summary>
    SimpleParallax firstItem;
    SimpleParallax secondItem;
    
    public Transform target;

    public float xSpeed;
    public float ySpeed;

    Vector3 previousPosition;

    void Start() {
        if(target == null) { 
          enabled = false;
        } else {
          previousPosition = target.position;
          if(firstItem == null) {
               firstItem = this;
               // The clone's own Start makes no third copy, because its firstItem is set below,
               // before that Start runs.
               GameObject goSecondItem = Instantiate(gameObject, transform.position, Quaternion.identity);
               secondItem = goSecondItem.GetComponent<SimpleParallax>();
               secondItem.firstItem = this;
               // Shifts the clone one rendered width to the right and gives it the same parent.
               secondItem.transform.Translate(GetComponent<Renderer>().bounds.size.x, 0, 0);
               secondItem.transform.parent = transform.parent;
          }
        }
    }

    // Update is called once per frame
    void Update() {
        // This is the target's move times (1 - xSpeed). For example, a move of 10 with xSpeed 0.3
        // gives 7, so speed 0 follows the target exactly and speed 1 leaves the copy still.
        float diffX = target.position.x - previousPosition.x - (target.position.x - previousPosition.x) * xSpeed;
        
        transform.Translate(
          diffX,
          target.position.y - previousPosition.y - (target.position.y - previousPosition.y) * ySpeed,
          0
        );
        
        previousPosition = target.position;

        if(firstItem == this) {
            Vector3 rightEdge = Camera.main.WorldToScreenPoint(GetComponent<Renderer>().bounds.max);
            // Screen x at or below Screen.width means the leader's right edge has come into view.
            if(rightEdge.x <= Screen.width) {
                secondItem.transform.position = transform.position;
                // One sprite width ahead, fraction included, so the pair stays seamless.
                float coefX = secondItem.transform.position.x + GetComponent<Renderer>().bounds.size.x - diffX;
                secondItem.transform.position = new Vector3(coefX, secondItem.transform.position.y, secondItem.transform.position.z);

                // Both components are updated so the moved copy leads and this one follows, and
                // only the new leader runs this check.
                SimpleParallax backupItem = secondItem;

                firstItem = secondItem;
                secondItem = this;

                backupItem.firstItem = backupItem;
                backupItem.secondItem = this;
            }
        }
    }
}
