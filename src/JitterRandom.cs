/*
 * Shakes three letter objects: every frame each letter independently has a one-in-ten chance to
 * jump to a random spot within 0.1 units of its start on x and y.
 */
using UnityEngine;

public class JitterRandom : MonoBehaviour {
  public GameObject letterB;
  public GameObject letterU;
  public GameObject letterG;
  private Vector3 letterBStart;
  private Vector3 letterUStart;
  private Vector3 letterGStart;

  void Start () {
    Random.InitState(System.DateTime.Now.Millisecond);
    letterBStart = letterB.transform.position;
    letterUStart = letterU.transform.position;
    letterGStart = letterG.transform.position;
  }
	
	// Update is called once per frame
	void Update () {
    // Integer Range(0, 10) yields 0 to 9, so only 9 passes; offsets are always taken from the
    // stored start, so the letters never drift.
    if(Random.Range(0,10) > 8)
    {
      letterB.transform.position = new Vector3(letterBStart.x + (Random.Range(0f,0.2f)-0.1f), letterBStart.y + (Random.Range(0f, 0.2f) - 0.1f), letterBStart.z);
    }

    if(Random.Range(0, 10) > 8)
    {
      letterU.transform.position = new Vector3(letterUStart.x + (Random.Range(0f, 0.2f) - 0.1f), letterUStart.y + (Random.Range(0f, 0.2f) - 0.1f), letterUStart.z);
    }

    if(Random.Range(0, 10) > 8)
    {
      letterG.transform.position = new Vector3(letterGStart.x + (Random.Range(0f, 0.2f) - 0.1f), letterGStart.y + (Random.Range(0f, 0.2f) - 0.1f), letterGStart.z);
    }
  }
  
}
