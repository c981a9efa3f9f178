/*
 * One grid cell as a scene object, which also carries the A* bookkeeping for the shared Grid.
 * Every cell starts passable and green; a collider on the Impassable layer entering its trigger
 * makes it blocked and blue for good. Clicking a cell sends the boss toward it.
 */
using UnityEngine;

public class GridBlock : MonoBehaviour, IHeapItem<GridBlock>
{
  private SpriteRenderer spriteRenderer;
  int heapIndex;

  public int X { get; private set; }
  public int Y { get; private set; }
  public bool Passable { get; private set; }
  public GridBlock Parent { get; set; }
  public int GCost { get; set; }
  public int HCost { get; set; }
  public int FCost
  {
    get { return GCost + HCost; }
  }
  public int movementcost
  {
    get { return Passable ? 0 : 1000; }
  }

  private void Awake()
  {
      spriteRenderer = GetComponent<SpriteRenderer>();
      spriteRenderer.color = Color.green;
      Passable = true;
  }

  internal void Initialize(int x, int y, bool passable)
  {
    X = x;
    Y = y;
    transform.position = new Vector3(x, y, -1);
  }

  void OnTriggerEnter2D(Collider2D collision)
  {
    if (collision.gameObject.layer == LayerMask.NameToLayer("Impassable"))
    {
      Passable = false;
      spriteRenderer.color = Color.blue;
    }
  }

  public int HeapIndex
  {
    get { return heapIndex;  }
    set { heapIndex = value; }
  }

  public int CompareTo(GridBlock blocktoCompare)
  {
    // After negation, the lower FCost, and then the lower HCost, compares as greater; for example,
    // FCost 5 against 7 returns 1.
    var compare = FCost.CompareTo(blocktoCompare.FCost);
    if (compare == 0)
    {
      compare = HCost.CompareTo(blocktoCompare.HCost);
    }
    return -compare;
  }

  private void OnMouseDown()
  {
    GameControl.boss.SetDestination(X, Y);
  }
}
