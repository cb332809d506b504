/*
 * Collects nearby candidate targets for an animal: objects whose tag is listed in Targets are
 * added when they enter this trigger and dropped when they leave. GetTaret returns the nearest
 * live candidate, pruning destroyed, inactive or dead entries on the way. A player-teleport event
 * drops entries that have become far away, and SetRadius resizes the trigger sphere.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalsAutoTarget : MonoBehaviour
{
    /// <summary>
    /// Candidate targets; it may hold destroyed or inactive entries until GetTaret or a teleport
    /// prunes them.
    /// </summary>
    public List<Transform> Resources = new List<Transform>();

    public string[] Targets = new string[] { "Player" };

    private ResourcesTemplate resource;

    private Transform thisTransform;

    private void Start()
    {
        this.thisTransform = base.transform;
        Events.instance.AddListener<EventPlayerTeleport>(ActionPlayerTP);

    }

    private void OnDestroy()
    {
        Events.instance.RemoveListener<EventPlayerTeleport>(ActionPlayerTP);
    }

    private void ActionPlayerTP(EventPlayerTeleport res)
    {
        // The loop walks backwards so removals do not shift entries still to be checked. A null
        // entry maps to 100000, which is above the 10000 limit, so it is always dropped; live
        // entries farther than 100 units (squared 10000) are also dropped.
        for (int i = Resources.Count; i > 0; i--)
        {
            float dist = Resources[i - 1] != null ? (this.transform.position - Resources[i - 1].position).sqrMagnitude : 100000f;
            if (dist > 10000f)
            {
                Resources.RemoveAt(i - 1);
            }

        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // Untagged colliders are ignored; a matching tag adds the transform once and stops the
        // search.
        if (col.tag.CompareTo("Untagged") == 0)
        {
            return;
        }
        Transform item = col.transform;
        for (int i = 0; i < this.Targets.Length; i++)
        {
            if (item.tag.CompareTo(this.Targets[i]) == 0 && !this.Resources.Contains(item))
            {
                this.Resources.Add(item);
                return;
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Untagged")
        {
            return;
        }
        Transform item = col.transform;
        if (this.Resources.Contains(item))
        {
            this.Resources.Remove(item);
        }
    }

    /// <summary>
    /// Pruning happens in place, with i-- so the shifted entry at the same index is checked next.
    /// The nearest candidate is tracked by squared distance. The second count check covers the case
    /// where every entry was pruned.
    /// </summary>
    public Transform GetTaret()
    {
        if (this.Resources.Count <= 0)
        {
            return null;
        }
        float minSqrDistance = float.MaxValue;
        int index = 0;
        for (int i = 0; i < this.Resources.Count; i++)
        {
            if (this.Resources[i] == null || !this.Resources[i].gameObject.activeSelf)
            {
                Resources.RemoveAt(i);
                i--;
                continue;
            }

            AnimalController animal = Resources[i].gameObject.GetComponent<AnimalController>();
            if (animal != null && animal.isDie)
            {
                Resources.RemoveAt(i);
                i--;
                continue;
            }
            Vector3 position = this.Resources[i].position;
            float sqrMagnitude = (this.thisTransform.position - position).sqrMagnitude;
            if (sqrMagnitude < minSqrDistance)
            {
                index = i;
                minSqrDistance = sqrMagnitude;
            }
        }
        if (Resources.Count <= 0)
            return null;
        return this.Resources[index];
    }

    public void Remove(Transform resource)
    {
        if (resource != null)
            this.Resources.Remove(resource);
    }

    /// <summary>
    /// Does nothing when this object has no SphereCollider.
    /// </summary>
    public void SetRadius(float r)
    {
        var sphereCollider = GetComponent<SphereCollider>();
        if (sphereCollider != null)
        {
            sphereCollider.radius = r;
        }
    }
}
