/*
 * Keeps a list of nearby interactable transforms gathered through this object's trigger collider
 * and picks the best one on request. An entering collider is added once if it is tagged Resources,
 * Animals, DropboxController or SavePoint, or if it is tagged House and carries a PlayerChest or
 * CraftPlace; a leaving collider is removed. GetResource prunes destroyed or inactive entries and
 * returns the nearest one within 60 degrees of this transform's forward. RemoveResource lets
 * callers drop an entry directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerAutoTarget : MonoBehaviour
{
    public List<Transform> Resources = new List<Transform>();
    private void OnTriggerEnter(Collider col)
    {
        // Untagged colliders return at once, before any tag or component lookups.
        if (col.CompareTag("Untagged"))
        {
            return;
        }

        var resourceTransform = col.transform;
        
        // The Contains check in each branch keeps a transform from being listed twice when its
        // collider enters again.
        if (resourceTransform.CompareTag("Resources") && !Resources.Contains(resourceTransform))
        {
            Resources.Add(resourceTransform);
            return;
        }
        
        if (resourceTransform.CompareTag("Animals") && !Resources.Contains(resourceTransform))
        {
            Resources.Add(resourceTransform);
            return;
        }
        
        if (resourceTransform.CompareTag("DropboxController") && !Resources.Contains(resourceTransform))
        {
            Resources.Add(resourceTransform);
            return;
        }
        
        if (resourceTransform.CompareTag("SavePoint") && !Resources.Contains(resourceTransform))
        {
            Resources.Add(resourceTransform);
            return;
        }

        // A House counts only when it has a PlayerChest or a CraftPlace component; any other house
        // is ignored.
        if (resourceTransform.CompareTag("House") && !Resources.Contains(resourceTransform) &&
            resourceTransform.GetComponent<PlayerChest>())
        {
            Resources.Add(resourceTransform);
            return;
        }
        
        if (resourceTransform.CompareTag("House") && !Resources.Contains(resourceTransform) &&
            resourceTransform.GetComponent<CraftPlace>())
        {
            Resources.Add(resourceTransform);
            return;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Untagged")
        {
            return;
        }

        var resourceTransform = col.transform;
        
        // Removal goes by transform whatever the tag, so an entry added under any rule leaves on
        // exit.
        if (Resources.Contains(resourceTransform))
        {
            Resources.Remove(resourceTransform);
        }
    }

    private ResourcesTemplate resource;
    private Transform thisTransform;

    private void Awake()
    {
        thisTransform = transform;
    }

    /// <summary>
    /// Returns null when the list is empty or when no live entry lies inside the 60-degree cone.
    /// </summary>
    public Transform GetResource()
    {
        if (Resources.Count <= 0)
        {
            return null;
        }
        
        var minDistance = float.MaxValue;
        var index = -1;
        for (var i = 0; i < Resources.Count; i++)
        {
            if (Resources[i] == null || !Resources[i].gameObject.activeSelf)
            {
                // Destroyed or deactivated entries are dropped during the scan. i steps back so
                // the element shifted into slot i is not skipped.
                Resources.RemoveAt(i);
                i--;
                continue;
            }
            
            var resoursPosition = Resources[i].position;
            // Squared distance is enough for ranking and avoids a square root.
            var distance = (thisTransform.position - resoursPosition).sqrMagnitude;
            // The angle is between forward and the direction to the entry, so 60 gives a
            // 120-degree cone. A nearer entry outside the cone loses to a farther one inside it.
            if (distance < minDistance && Vector3.Angle(thisTransform.forward, resoursPosition - thisTransform.position) <= 60)
            {
                index = i;
                minDistance = distance;
            }
        }

        return index >= 0 ? Resources[index] : null;
    }

    public void RemoveResource(Transform resource)
    {
        if (resource != null)
        {
            Resources.Remove(resource);
        }
    }
}
