/*
 * Moves the object one whole unit per request. A Move call sets a direction flag and isMoving.
 * FixedUpdate turns the flag into a new destination only when the object rests on the current one,
 * then glides toward it at speed units per second and clears isMoving on arrival. Callers should
 * therefore wait for IsMoving to return false before the next request.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
  public float speed = 2.0f;
  private Vector3 destination;
  private bool isMoving;
  private bool moveUp;
  private bool moveRight;
  private bool moveDown;
  private bool moveLeft;

  void Start()
  {
    destination = transform.position;
  }

  public void MoveUp()
  {
    isMoving = true;
    moveUp = true;
  }

  public void MoveRight()
  {
    isMoving = true;
    moveRight = true;
  }

  public void MoveDown()
  {
    isMoving = true;
    moveDown = true;
  }

  public void MoveLeft()
  {
    isMoving = true;
    moveLeft = true;
  }

  public bool IsMoving()
  {
    return isMoving;
  }

  void FixedUpdate()
  {
    if (moveUp && transform.position == destination)
    {
      destination += Vector3.up;
      moveUp = false;
    }

    if (moveRight && transform.position == destination)
    {
      destination += Vector3.right;
      moveRight = false;
    }

    if (moveDown && transform.position == destination)
    {
      destination += Vector3.down;
      moveDown = false;
    }

    if (moveLeft && transform.position == destination)
    {
      destination += Vector3.left;
      moveLeft = false;
    }

    // For example, speed 2 with a 0.02 s fixed step moves 0.04 units per step and reaches the next
    // cell in 25 steps; MoveTowards lands exactly on it.
    transform.position = Vector3.MoveTowards(transform.position, destination, Time.deltaTime * speed);
    if (transform.position == destination)
    {
      isMoving = false;
    }
  }
}
