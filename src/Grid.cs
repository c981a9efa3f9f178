/*
 * Holds the cell grid as a Width by Height array of GridBlock objects created through
 * ObjectFactory and indexed [x, y]. Out-of-range lookups return null. Neighbors are only the
 * in-bounds four-way cells that the A* search steps between.
 */
using System.Collections.Generic;

public class Grid 
{
  public int Height { get; private set; }
  public int Width { get; private set; }
  public GridBlock[,] grid {get; private set;}

  public Grid(int width, int height)
  {
    Height = height;
    Width = width;
    grid = new GridBlock[Width,Height];

    for (int i = 0; i < Width; i++)
    {
      for (int j = 0; j < Height; j++)
      {
        GridBlock block = ObjectFactory.CreateGridBlock(i, j, true);
        grid[i,j] = block;
      }
    }
  }

  public GridBlock GetBlockAtPoint(int x, int y)
  {
    if(x < 0 || x >= Width || y < 0 || y >= Height)
    {
      return null;
    }
    return grid[x, y];
  }

  public List<GridBlock> GetBlockNeighbors(GridBlock block)
  {
    List<GridBlock> neighborGrid = new List<GridBlock>();
    for (int x = -1; x <= 1; x++)
    {
      for (int y = -1; y <= 1; y++)
      {
        // Skips the center and the four diagonals, leaving up, down, left and right; for example,
        // the corner (0,0) gets only (0,1) and (1,0).
        if (x == 0 && y == 0 || (x==1 && y == 1) || (x==1 && y == -1) || (x==-1 && y == 1) || (x==-1 && y == -1))
        {
          continue;
        }

        var xCoord = block.X + x;
        var yCoord = block.Y + y;

        if (xCoord >= 0 && xCoord < Width && yCoord >= 0 && yCoord < Height)
        {
          neighborGrid.Add(GetBlockAtPoint(xCoord, yCoord));
        }
      }
    }
    return neighborGrid;
  }
}
