using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireSpitter : MonoBehaviour
{
	public ParticleSystem FireParticles;
	public int OnTime;
	public int OffTime;
	public float soundRadius;
	public AudioClip FireAudio;
	public LayerMask CollisionLayerMask;
		
	private bool playingAudio;
		
	/// <summary>
	/// Each time it is enabled, as when its pooled segment is spawned, the hazard starts active,
	/// with fire shown and collider on.
	/// </summary>
	void OnEnable()
	{
		FireParticles.Play();
		FireParticles.collider.enabled = true;
		StartCoroutine(SpitFire());
	}

	IEnumerator SpitFire()
	{
		while (true)
		{
			if (!GameManager.Instance.GamePaused)
			{
				yield return new WaitForSeconds(OnTime);
				playingAudio = true;
				FireParticles.Stop();
				// The collider follows the particles, so the hazard only collides while fire is
				// visible.
				FireParticles.collider.enabled = false;
				
				yield return new WaitForSeconds(OffTime);
				playingAudio = false;
				FireParticles.Play();
				FireParticles.collider.enabled = true;
			}
			else
			{
				yield return null;
			}
		}
	}
}
