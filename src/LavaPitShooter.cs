/*
 * Fires pooled lava balls from Railgun once something on layerMask enters radius. Update latches
 * the trigger and starts ShootNewBall once per enable; the coroutine then loops through cooldown,
 * replace and launch, idling while the game is paused.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
public class LavaPitShooter : MonoBehaviour {

	public GameObject LavaBallPrefab;
	public Transform Railgun;
	public Vector3 force;
	private Transform currentBall;
	protected bool startMoving;
	protected bool stopMoving;
	
	public float radius;  
	public LayerMask layerMask;
	public bool DrawGizmo;
	public AudioClip VolcanoAudio;
	public float CoolDownTime = 3f;
	

	// Use this for initialization
	void Start () {
		
	}
	
	public virtual void OnEnable()
	{
		startMoving = false;
		stopMoving = false;
	}
	
	
	// Update is called once per frame
	void Update () {
		if (!GameManager.Instance.GamePaused) 
		{
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, layerMask);
			if(hitColliders.Length>0)
			{
				startMoving = true;
			}
			
			// stopMoving is set right after the coroutine starts, so later frames never start a
			// second one.
			if(!stopMoving && startMoving)
			{
				StartCoroutine(ShootNewBall());
				stopMoving = true;
			}
		}
	}

	IEnumerator ShootNewBall()
	{
		animation.Play();
		while(true)
		{
			if (!GameManager.Instance.GamePaused) 
			{
				// With CoolDownTime 3, the first ball leaves 3 s after the trigger, and each later
				// ball replaces its predecessor 3 s after that one.
				yield return new WaitForSeconds(CoolDownTime);
				if(currentBall!=null)//If a ball is currently being shot, destroy it
				{
					// Velocity is cleared before despawning so the pooled instance carries no
					// leftover motion into its next spawn.
					currentBall.rigidbody.velocity=Vector3.zero;
					PoolManager.Pools["Segments"].Despawn(currentBall);
				}
				NGUITools.PlaySound(VolcanoAudio);
				currentBall = PoolManager.Pools["Segments"].Spawn(LavaBallPrefab.transform);
				currentBall.position = Railgun.position;
				currentBall.rigidbody.AddForce(force);
			}
			else
			{
				yield return null;
			}
		}
	}
	void OnDrawGizmosSelected()
	{
		if (DrawGizmo) {
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(transform.position, radius);
		}
	}
}
