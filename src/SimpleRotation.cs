/*
 * Spins the object about its z-axis at rotationSpeed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    public float rotationSpeed = 1.0f;

    void Start()
    {
    }

    void Update()
    {
        // Rotate z-axis
        transform.Rotate(0, 0, Time.deltaTime * this.rotationSpeed);
    }
}
