/*
 * Repeatedly moves the object from its start point toward a point one unit left and one unit down,
 * at lerpSpeed units per second.
 */
using UnityEngine;

public class BasicScrolling: MonoBehaviour {

  public float lerpSpeed = 15;

  private Vector3 startPoint;
  private Vector3 loopPoint;
  private float startTime;
  private float journeyLength;

  private void Start()
  {
    startTime = Time.time;
    startPoint = this.transform.position;
    loopPoint = new Vector3(this.transform.position.x-1, this.transform.position.y-1, this.transform.position.z);
    journeyLength = Vector3.Distance(startPoint, loopPoint);
  }

  private void Update()
  {
    float distCovered = (Time.time - startTime) * lerpSpeed;
    float fractionJourney = distCovered / journeyLength;
    transform.position = Vector3.Lerp(startPoint, loopPoint, fractionJourney);
    // Resetting the clock makes the next frame start again at startPoint; the diagonal is about
    // 1.41 units, so at speed 15 each pass takes about 0.09 s.
    if (distCovered >= journeyLength)
    {
      transform.position = loopPoint;
      startTime = Time.time;
      distCovered = 0;
    }
  }
}
