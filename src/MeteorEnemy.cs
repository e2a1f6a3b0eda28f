/*
 * Adds fall and impact effects to the inherited proximity-triggered movement. The fall sound plays
 * when movement starts, and touching a Ground-tagged collider stops the motion.
 */
using UnityEngine;

public class MeteorEnemy : MovingTowardEnemies 
{
	public GameObject TrailParticles;
	public GameObject ExplosionParticles;
	public AudioClip MeteorHit;
	public AudioClip MeteorFall;
	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		
	}
	
	public override void PlaySound ()
	{
		NGUITools.PlaySound(MeteorFall);
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.tag == "Ground")
		{
			stopMoving = true;
			// The trail is hidden only when explosion particles are assigned.
			if(ExplosionParticles!=null)
			{
				ExplosionParticles.SetActive(true);
				TrailParticles.SetActive(false);
			}
			NGUITools.PlaySound(MeteorHit);
			
			
		}
	}
}
