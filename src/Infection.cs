/*
 * Pairs a player slot ID with that player's mark color; both are fixed at construction.
 */
using UnityEngine;

public class Infection
{
  public int ID { get; private set; }
  public Color color { get; private set; }

  public Infection(int id, Color color)
  {
    ID = id;
    this.color = color;
  }
}
