/*
 * A binary heap of IHeapItem items, the open set of Astar: the item that compares greatest comes
 * first. Each item keeps its current slot in HeapIndex, so UpdateItem and Contains need no search.
 */
public class Heap<T> where T : IHeapItem<T>
{
  private T[] items;
  private int currentItemCount;

  public Heap(int maxHeapSize)
  {
    items = new T[maxHeapSize];
  }

  public int Count
  {
    get { return currentItemCount; }
  }

  public void Add(T item)
  {
    item.HeapIndex = currentItemCount;
    items[currentItemCount] = item;
    currentItemCount++;
    SortUp(item);
  }

  public T RemoveFirst()
  {
    T firstItem = items[0];
    currentItemCount--;
    items[0] = items[currentItemCount];
    items[0].HeapIndex = 0;
    SortDown(items[0]);
    return firstItem;
  }

  /// <summary>
  /// Moves an item up after its cost dropped.
  /// </summary>
  public void UpdateItem(T item)
  {
    SortUp(item);
  }

  public bool Contains(T item)
  {
    // Items are shared between searches and keep an old HeapIndex, so the slot must hold this item.
    return item.HeapIndex < currentItemCount && Equals(items[item.HeapIndex], item);
  }

  private void SortDown(T item)
  {
    while (true)
    {
      int childIndexLeft = item.HeapIndex * 2 + 1;
      int childIndexRight = item.HeapIndex * 2 + 2;
      if (childIndexLeft >= currentItemCount)
      {
        return;
      }
      int swapIndex = childIndexLeft;
      if (childIndexRight < currentItemCount && items[childIndexRight].CompareTo(items[childIndexLeft]) > 0)
      {
        swapIndex = childIndexRight;
      }
      if (item.CompareTo(items[swapIndex]) >= 0)
      {
        return;
      }
      Swap(item, items[swapIndex]);
    }
  }

  private void SortUp(T item)
  {
    while (item.HeapIndex > 0)
    {
      T parentItem = items[(item.HeapIndex - 1) / 2];
      if (item.CompareTo(parentItem) <= 0)
      {
        return;
      }
      Swap(item, parentItem);
    }
  }

  private void Swap(T itemA, T itemB)
  {
    items[itemA.HeapIndex] = itemB;
    items[itemB.HeapIndex] = itemA;
    int itemAIndex = itemA.HeapIndex;
    itemA.HeapIndex = itemB.HeapIndex;
    itemB.HeapIndex = itemAIndex;
  }
}
