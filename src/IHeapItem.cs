using UnityEngine;

using System;

/*
 * IHeapItem interface is used by pathfinding:
 * items of a priority queue built on the binary heap principle
 * keep track of their position in the heap.
 */

public interface IHeapItem<T> : IComparable<T>
{
    int HeapIndex { get; set; } // interface property
}
