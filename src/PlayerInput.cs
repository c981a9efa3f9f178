/*
 * Reads one player's input, using the controller prefix stored on Player. Update handles Action1:
 * it passes the player's infection to the nearest interactor, if there is one, then plays a cough
 * animation and a random sound. FixedUpdate handles movement on the grid. When no move is running,
 * it tries left, right, up and down in that order, checks the target cell through
 * GameControl.grid, updates the grid coordinates, sets the animator direction and starts Movement.
 * Start caches sibling components, and each one must be present.
 */
using UnityEngine;

/// <summary>
/// Class for handling player inputs.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    /// <summary>
    /// Must hold at least one clip: Random.Range(0, 0) returns 0, and indexing an empty array
    /// throws.
    /// </summary>
    public AudioClip[] interactionSounds;

    private Movement movement;
    private Player player;
    private NearestInteractorController nearestInteractorController;
    private AudioSource audioSource;
    private Animator animator;

    void Start()
    {   // get controller, references...
        player = GetComponent<Player>();
        nearestInteractorController = GetComponent<NearestInteractorController>();
        movement = GetComponent<Movement>();
        audioSource = GetComponent<AudioSource>();
        animator = GetComponentInChildren<Animator>();
    }

    void Update()
    {   // a button press lasts one frame, which may run no physics step or several
        HandleInteractionInput();
    }

    void FixedUpdate()
    {
        // Movement reads held axis values with GetAxisRaw, so checking them on physics steps loses
        // no input.
        HandleMovementInput();
    }

    private void HandleInteractionInput()
    {
        if (Input.GetButtonDown(player.controllerPrefix + "Action1"))
        {
            // only proceed with interaction if there is an interactor nearby
            Interactor nearestInteractor = nearestInteractorController.nearestInteractor; // save nearest Interactor for UX

            if(nearestInteractor != null)
            {
                // gets reference from controller
                nearestInteractorController.nearestInteractor.Interact(player.infection);
            }

            // The cough and the sound play on every press, whether or not an interactor was near.
            animator.SetTrigger("cough");

            // audio
            AudioClip clip = interactionSounds[Random.Range(0, interactionSounds.Length)];
            audioSource.PlayOneShot(clip);
        }
    }

    private void HandleMovementInput()
    {
        // While a move is running, input is ignored, so each push advances exactly one cell.
        if (movement.IsMoving()) return;

        // horizontal
        if (Input.GetAxisRaw(player.controllerPrefix + "Horizontal") < 0 && CheckIsSpaceMovable("left"))
        {
            // The grid cell is updated before Movement animates the transform, so the next
            // passability check already starts from the target cell.
            player.gridX--;

            // The walk trigger fires only when the animator is not already in that walk state, so
            // holding a direction does not restart the clip on every step.
            if(!animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkLeft"))
            {
                animator.SetBool("up", false);
                animator.SetBool("right", false);
                animator.SetBool("down", false);
                animator.SetBool("left", true);
                animator.SetTrigger("walk");
            }

            movement.MoveLeft();
        }
        else if (Input.GetAxisRaw(player.controllerPrefix + "Horizontal") > 0 && CheckIsSpaceMovable("right"))
        {
            player.gridX++;

            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkRight"))
            {
                animator.SetBool("up", false);
                animator.SetBool("down", false);
                animator.SetBool("left", false);
                animator.SetBool("right", true);
                animator.SetTrigger("walk");
            }

            movement.MoveRight();
        }

        // vertical
        else if (Input.GetAxisRaw(player.controllerPrefix + "Vertical") > 0 && CheckIsSpaceMovable("up"))
        {
            // Up increases gridY, matching world y, because Initialize places the player at (x,
            // y).
            player.gridY++;

            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkUp"))
            {
                animator.SetBool("right", false);
                animator.SetBool("down", false);
                animator.SetBool("left", false);
                animator.SetBool("up", true);
                animator.SetTrigger("walk");
            }

            movement.MoveUp();
        }
        else if (Input.GetAxisRaw(player.controllerPrefix + "Vertical") < 0 && CheckIsSpaceMovable("down"))
        {
            player.gridY--;

            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkDown"))
            {
                animator.SetBool("up", false);
                animator.SetBool("right", false);
                animator.SetBool("left", false);
                animator.SetBool("down", true);
                animator.SetTrigger("walk");
            }

            movement.MoveDown();
        }

        // reset default standing animation if nothing is happening
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkUp") ||
            animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkDown") ||
            animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkLeft") ||
            animator.GetCurrentAnimatorStateInfo(0).IsName("BlueShirt-WalkRight"))
        {
            // Idle is triggered only while a walk state is playing, so it is not fired again on
            // every physics step while the player stands still.
            animator.SetTrigger("idle");
        }
    }

    /// <summary>
    /// Returns false for an unknown direction and whenever the grid has no block at the target
    /// cell.
    /// </summary>
    private bool CheckIsSpaceMovable(string direction)
    {
        switch (direction)
        {
            case "left":
                // For example, a player at (3, 5) moving left checks the block at (2, 5).
                GridBlock gridBlockLeft = GameControl.grid.GetBlockAtPoint(player.gridX - 1, player.gridY);
                return gridBlockLeft != null ? gridBlockLeft.Passable : false;
            case "right":
                GridBlock gridBlockRight = GameControl.grid.GetBlockAtPoint(player.gridX + 1, player.gridY);
                return gridBlockRight != null ? gridBlockRight.Passable : false;
            case "up":
                GridBlock gridBlockUp = GameControl.grid.GetBlockAtPoint(player.gridX, player.gridY + 1);
                return gridBlockUp != null ? gridBlockUp.Passable : false;
            case "down":
                GridBlock gridBlockDown = GameControl.grid.GetBlockAtPoint(player.gridX, player.gridY - 1);
                return gridBlockDown != null ? gridBlockDown.Passable : false;
        }

        return false;
    }
}
