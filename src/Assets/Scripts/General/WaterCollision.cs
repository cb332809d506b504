/*
 * Records the height of the last trigger tagged Water that this object entered as the water line.
 * On leaving such a trigger it compares this object's height with that line.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class WaterCollision : MonoBehaviour
{
    public LayerMask LayerMask;
    private float _waterLine;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Water")
        {
       
            _waterLine = other.transform.position.y;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Water")
        {
            //перепрыгнул
            if (_waterLine<transform.position.y)
            {
            }
        }
    }
}
