using System.Collections.Generic;
using UnityEngine;

public class NearestInteractorController : MonoBehaviour
{
    // list of the currently in range Interactors
    private List<Interactor> inRangeInteractors = new List<Interactor>();

    // nearest Interactor
    public Interactor nearestInteractor { private set; get; }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Interactor interactor = other.gameObject.GetComponent<Interactor>();

        if (interactor)
        {
            inRangeInteractors.Add(interactor);
            FindNearestInteractor();
        }
    }

    // needed for moveable playerposition to perform realtime updates of the nearest Interactor
    private void OnTriggerStay2D(Collider2D other)
    {
        if (inRangeInteractors.Count > 0)
        {
            FindNearestInteractor();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Interactor interactor = other.gameObject.GetComponent<Interactor>();

        if (interactor)
        {
            inRangeInteractors.Remove(interactor);
            FindNearestInteractor();
        }
    }

    private void FindNearestInteractor()
    {
        Interactor closestInteractor = null; // tmp interactor for iterator loging
        float distance = 100000f; // reset or init distance value foreach loop call

        // loop for determining the closest GridObject
        foreach (Interactor interactor in inRangeInteractors)
        {
            float tmpDist = Vector2.Distance(interactor.ParentTransform.position, this.transform.position);

            if (tmpDist < distance)
            {
                distance = tmpDist;
                closestInteractor = interactor;
            }
        }

        if (closestInteractor && closestInteractor != nearestInteractor) // check if new Interactor is in range, if true setup interactor
        {
            if (nearestInteractor) // check if resetable
            {
                nearestInteractor.IsNotNearest();
            }

            nearestInteractor = closestInteractor; // overwrite nearestInteract with closest value
            nearestInteractor.IsNearest();
        }
        else if (closestInteractor && closestInteractor == nearestInteractor) // check if GridObject in Range already contains closest Interactor, if true do nothing
        {
            // do not call IsNotNearest to fix update of false positive indicators in case of moveable objects
        }
        else if (!closestInteractor) // check if remaining GridObjects are all out of range, if true reset -> no nearest Interactor
        {
            // reset
            if (nearestInteractor) // in case there is no Interactor in Range left -> GridObjects are too far away
            {
                nearestInteractor.IsNotNearest();
            }
            nearestInteractor = null;

        }
    }
}
