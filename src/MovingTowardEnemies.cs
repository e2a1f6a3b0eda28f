/*
 * Moves an object along direction once a collider on layerMask comes within radius, and puts it
 * back at its parent's origin each time it is enabled. Subclasses override PlaySound and set
 * stopMoving to halt the motion.
 */
using UnityEngine;

public class MovingTowardEnemies : MonoBehaviour 
{
	public int speed;
	public Vector3 direction;
	
	public float radius;  
	public LayerMask layerMask;
	public bool DrawGizmo;

	public AudioClip WolfAudio;
	private Vector3 OriginalPosition;
	protected bool startMoving;
	protected bool stopMoving;
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	public virtual void OnEnable()
	{
		transform.localPosition = Vector3.zero;
		startMoving = false;
		stopMoving = false;
	}


// Update is called once per frame
	public virtual void Update () 
	{
		if (!GameManager.Instance.GamePaused) 
		{
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, layerMask);
			
			if(hitColliders.Length>0 && !startMoving)
			{
				startMoving = true;
				PlaySound();
			}

			if(!stopMoving && startMoving)
			{
				// Each step is speed times frame time, capped at the length of direction; for
				// example, speed 5 at 0.02 s moves 0.1 units per frame.
				transform.position = Vector3.MoveTowards(transform.position, transform.position+direction, Time.deltaTime * speed);
			}
		}
	}

	public virtual void PlaySound () 
	{
	}
	

	void OnDrawGizmosSelected(){ 
		if (DrawGizmo) {
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(transform.position, radius);
		}
	}
}
