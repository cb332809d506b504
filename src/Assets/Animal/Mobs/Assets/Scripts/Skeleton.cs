/*
 * When a dying skeleton is disabled, spawns a copy of its bones object at the same pose and
 * destroys it after 3 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Skeleton : MonoBehaviour
{
    private AnimalAnimator animalAnimator;
    public GameObject bones;

    // Use this for initialization
    private void Start ()
    {
        animalAnimator = GetComponent<AnimalAnimator>();
    }
	
    private void OnDisable()
    {
    	// Nothing spawns before Start has cached the animator.
    	if (animalAnimator!=null && animalAnimator.animState == AnimalAnimator.AnimState.DIE)
        {
            var bone = GameObject.Instantiate(bones, transform.position, transform.rotation);
            bone.SetActive (true);	
            // The object named SkeletonTwo shows only Sword2 on its bones, hiding Sword1 and
            // Shield.
            if (transform.name == "SkeletonTwo")
            {
                bone.transform.Find("Sword2").gameObject.SetActive (true);
                bone.transform.Find("Sword1").gameObject.SetActive (false);
                bone.transform.Find("Shield").gameObject.SetActive (false);
            }
            
            GameObject.Destroy (bone, 3f);
        }
    }
}
