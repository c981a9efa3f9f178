// Astar over a Grid of the Office's GridBlock prefab made through ObjectFactory, with cells blocked by
// a wall on the Impassable layer through a frame of the engine stand-in's physics.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AstarTests
{
  // A 5 x 3 grid with a wall over column 2 from row 0 up, wallHeight cells high.
  static Grid GridWithWall(float wallHeight)
  {
    Host.DeclareLayer("Impassable");
    Host.RegisterScene("Grid", () =>
    {
      new GameObject("ObjectFactory").AddComponent<ObjectFactory>().gridBlockPrefab = Game.GridBlockPrefab();
      var wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("Impassable") };
      wall.AddComponent<Collider2D>().size = new Vector2(1, wallHeight);
      wall.transform.position = new Vector3(2, (wallHeight - 1) / 2, 0);
    });
    Host.Begin("Grid");
    var grid = new Grid(5, 3);
    Host.Frame();
    return grid;
  }

  [Fact]
  public void ShortestPathGoesRoundTheWall()
  {
    var grid = GridWithWall(2);

    var path = new Astar().FindPath(grid, 0, 0, 4, 0);

    Assert.False(grid.GetBlockAtPoint(2, 1).Passable);
    Assert.True(grid.GetBlockAtPoint(2, 2).Passable);
    Assert.Equal(8, path.Count);
    Assert.Same(grid.GetBlockAtPoint(4, 0), path.Last());
    Assert.All(path, block => Assert.True(block.Passable));
    Assert.All(path.Zip(path.Skip(1)), step => Assert.Equal(1, new Astar().GetDistance(step.First, step.Second)));
  }

  [Fact]
  public void NoPathToAWalledOffTargetOrToTheStartItself()
  {
    var grid = GridWithWall(3);

    Assert.Empty(new Astar().FindPath(grid, 0, 0, 4, 0));
    Assert.Empty(new Astar().FindPath(grid, 1, 1, 1, 1));
  }
}
