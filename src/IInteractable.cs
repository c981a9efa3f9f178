/*
 * Contract for objects that can be interacted with: each reports a delay and a sound, and Interact
 * takes an Infection and returns one.
 */
using UnityEngine;

public interface IInteractable
{
    float InteractionDelay();
    AudioClip InteractionSound();

    Infection Interact(Infection infection);
}
