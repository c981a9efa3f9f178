/*
 * Contract for objects that are told when they become or stop being the nearest one, and that pass
 * an Infection on through Interact.
 */
using UnityEngine;

public interface IInteractor
{
    void IsNearest();

    void IsNotNearest();

    Infection Interact(Infection infection);
}
