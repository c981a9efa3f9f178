/*
 * Links an object to the IInteractable found on itself or a parent in Start; Boss reads delay and
 * sound through interactable, and Interact forwards the call.
 */
using UnityEngine;

public class Interactor : MonoBehaviour, IInteractor
{
  [HideInInspector]
  public IInteractable interactable;
  public string Name { get; private set; }
  public Transform ParentTransform { get; private set; }

  private void Start()
  {
    interactable = GetComponentInParent<IInteractable>();
    ParentTransform = transform.parent;
  }

  private void Update()
  {

  }

  public void IsNearest()
  {
  }

  public void IsNotNearest()
  {
  }

  public Infection Interact(Infection infection)
  {
    return interactable.Interact(infection);
  }
}
