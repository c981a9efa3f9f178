/*
 * Finds a shortest four-way path between two grid cells with A* search, where each step costs 1
 * and Manhattan distance is the estimate. Costs and parent links are stored on the shared
 * GridBlock objects themselves, so each search overwrites what the previous one left behind.
 * FindPath returns the cells after the start up to and including the target, or an empty list when
 * the open set runs out first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Astar
{
  public List<GridBlock> FindPath(Grid grid, int startX, int startY, int targetX, int targetY)
  {
    var startBlock = grid.GetBlockAtPoint(startX, startY);
    var targetBlock = grid.GetBlockAtPoint(targetX, targetY);

    // Sized to the grid's cell count; a block is only added while it is neither open nor closed.
    Heap<GridBlock> openBlocks = new Heap<GridBlock>(grid.Height * grid.Width);
    HashSet<GridBlock> closedBlocks = new HashSet<GridBlock>();

    openBlocks.Add(startBlock);

    while (openBlocks.Count > 0)
    {
      var currentBlock = openBlocks.RemoveFirst();

      closedBlocks.Add(currentBlock);

      if (currentBlock == targetBlock)
      {
        return RetracePath(startBlock, targetBlock);
      }

      foreach (var neighbor in grid.GetBlockNeighbors(currentBlock))
      {
        if (closedBlocks.Contains(neighbor) || !neighbor.Passable)
        {
          continue;
        }

        var newMoveCostToNeighbor = currentBlock.GCost + 1;

        // A neighbor is updated when found for the first time or when reached more cheaply than
        // before; the parent link lets RetracePath rebuild the route later.
        if (newMoveCostToNeighbor < neighbor.GCost || !openBlocks.Contains(neighbor))
        {
          neighbor.GCost = newMoveCostToNeighbor;
          neighbor.HCost = GetDistance(neighbor, targetBlock);
          neighbor.Parent = currentBlock;

          if (!openBlocks.Contains(neighbor))
          {
            openBlocks.Add(neighbor);
          }
          else
          {
            openBlocks.UpdateItem(neighbor);
          }
        }
      }
    }

    // The open set was exhausted without reaching the target, for example when the target is
    // walled off.
    return new List<GridBlock>();
  }

  private List<GridBlock> RetracePath(GridBlock start, GridBlock end)
  {
    var path = new List<GridBlock>();
    var currentBlock = end;

    // Walks Parent links back from the end; the start itself is not added, so when start equals
    // end the list is empty.
    while (currentBlock != start)
    {
      path.Add(currentBlock);
      currentBlock = currentBlock.Parent;
    }

    path.Reverse();

    return path;
  }

  public int GetDistance(GridBlock blockA, GridBlock blockB)
  {
    var dstX = Mathf.Abs(blockA.X - blockB.X);
    var dstY = Mathf.Abs(blockA.Y - blockB.Y);

    // Manhattan distance; for example (2,3) to (5,1) gives 3 + 2 = 5.
    return dstX + dstY;
  }
}
