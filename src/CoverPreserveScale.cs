/*
 * At start, sets the x and y local scale to the inverse of the current world scale.
 */
using UnityEngine;

public class CoverPreserveScale : MonoBehaviour {
  void Start () {
    // With a unit local scale this cancels the parents' scaling; a parent at 2 gives 0.5. Z is
    // left at 1.
    transform.localScale = new Vector3(1 / transform.lossyScale.x, 1 / transform.lossyScale.y, 1);
  }
}
