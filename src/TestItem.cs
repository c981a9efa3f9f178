/*
 * Interactable that takes on an Infection. Interact stores any non-null infection and tints the
 * child sprite with its colour, then returns the stored infection. A null argument changes
 * nothing, so the item reports the last infection it received, or null if it has never received
 * one.
 */
using UnityEngine;

public class TestItem : MonoBehaviour, IInteractable
{
    public float interactionDelay;
    public AudioClip interactionSound;

    private SpriteRenderer spriteRenderer;
    private Infection infection;

    void Start()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    public Infection Interact(Infection infection)
    {
        if(infection != null)
        {
            this.infection = infection;

            // Relies on the child SpriteRenderer found in Start.
            spriteRenderer.color = infection.color;
        }

        return this.infection;
    }

    public float InteractionDelay()
    {
        return this.interactionDelay;
    }

    public AudioClip InteractionSound()
    {
        return this.interactionSound;
    }
}
