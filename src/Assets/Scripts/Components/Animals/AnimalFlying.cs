/*
 * Takes over an animal for a scripted flight. On enable it switches off the NavMeshAgent,
 * AnimalAnimator and NPCFlyAnimalController and climbs for about 3 s. It then loops through the
 * child transforms of the nearest object tagged Path. After a random 40 to 80 s, StopFly redirects
 * it to the controller's SpawnPoint; on arrival, FinalyStop re-enables those components, sets the
 * controller idle and disables this script. Update steers by turning toward targetPosition and
 * stepping forward.
 */
using UnityEngine;
using UnityEngine.AI;

public class AnimalFlying : MonoBehaviour
{
	public float Speed = 50;
	public float RotationSpeed = 1;
    
	private Transform tform;
	private Animator anim;
    
	private Transform[] path;
	private int pathIndex = 1;
    
	private Vector3 currentPosition;
	private Vector3 targetPosition;
    
	private bool landing = false;
	private bool flying=false;
	private bool start = false;
	private float flyingTime;

	void OnEnable()
	{
		GetComponent<NavMeshAgent>().enabled = false;
		GetComponent<AnimalAnimator>().enabled = false;
		GetComponent<NPCFlyAnimalController>().enabled = false;
		tform = transform;
		path = GetPath();
		anim = GetComponent<Animator>();
		currentPosition = tform.position;
		// The first target is 20 units straight up, so the flight begins with a climb.
		targetPosition = tform.position + Vector3.up * 20;
		anim.SetBool("Fly", true);
		flying = true;
		start = true;
		pathIndex = 1;
		flyingTime = 0;
		// Schedules the return leg after a random flight time of 40 to 80 seconds.
		Invoke("StopFly", Random.Range(40f, 80f));
	}

	void StopFly()
	{
		pathIndex = 1;
		currentPosition = tform.position;
		targetPosition = GetComponent<NPCFlyAnimalController>().SpawnPoint;
		landing = true;
	}

	void FinalyStop()
	{
		GetComponent<NavMeshAgent>().enabled = true;
		GetComponent<AnimalAnimator>().enabled = true;
		GetComponent<NPCFlyAnimalController>().enabled = true;
		GetComponent<NPCFlyAnimalController>().SetIdle();
		this.enabled = false;
	}
    
	public void FlyingEnd()
	{
        
	}
    
	void Update () 
	{		
		currentPosition = tform.position;
        tform.rotation = Quaternion.Lerp(tform.rotation, Quaternion.LookRotation(targetPosition - currentPosition), Time.deltaTime * RotationSpeed);
        
        if (flying)
        {
        	flyingTime+=Time.deltaTime;
	        // Lerp clamps t at 1, so the forward step is Speed * deltaTime units capped at 1 per
	        // frame. Speed 50 at 60 fps gives t of about 0.83.
	        tform.position = Vector3.Lerp(currentPosition, currentPosition + tform.forward, Time.deltaTime * Speed);
        }

        // For the first 3 seconds the target keeps moving 20 units above the animal; after that,
        // the first waypoint is set once.
        if (flyingTime < 3)
	        targetPosition = tform.position+Vector3.up * 20;
        else if (start)
        {
	        targetPosition = path[pathIndex].position;
	        start = false;
        }
	        
        
        // Any point within 10 units counts as reached.
        if (Vector3.Distance(currentPosition, targetPosition) < 10)
        {         
	        if (landing)
	        {
		        anim.SetBool("Fly", false);
		        flying = false;
		        FinalyStop();
		        landing = false;
	        }	        
	        else if (flying)
	        {
		        pathIndex++;
		        if (pathIndex >= path.Length)
			        pathIndex = 1;
		        targetPosition = path[pathIndex].position;		        
	        }
        }
	}
    
	/// <summary>
	/// Picks the Path-tagged object nearest the animal and returns its transform together with its
	/// children's; at least one such object must exist.
	/// </summary>
	Transform[] GetPath()
	{
		GameObject[] paths = GameObject.FindGameObjectsWithTag("Path");
		float minDistance = float.MaxValue;
		int index = 0;
		for (int i = 0; i < paths.Length; i++)
		{
			float distance = Vector3.Distance(paths[i].transform.position, tform.position);
			if (distance < minDistance)
			{
				minDistance = distance;
				index = i;
			}
		}
		return paths[index].GetComponentsInChildren<Transform>();
	}
}
