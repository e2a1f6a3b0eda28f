using UnityEngine;

/// <summary>
/// Copies the sprite's sorting layer and order to the particle renderer once, so both draw at the
/// same depth.
/// </summary>
[RequireComponent (typeof (SpriteRenderer))]
[RequireComponent (typeof (ParticleSystem))]
public class ParticleSortLayerScript : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		
		particleSystem.renderer.sortingLayerID = sr.sortingLayerID;
		particleSystem.renderer.sortingOrder = sr.sortingOrder;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
