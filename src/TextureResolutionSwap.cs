/*
 * When SetLowRes is called, sets each listed material's main texture to the entry at the same
 * index in AllLowResMaterials.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureResolutionSwap : MonoBehaviour {

	public List<Material> AllMaterials = new List<Material>();
	public List<Texture> AllTextures = new List<Texture>();
	public List<Texture> AllLowResMaterials = new List<Texture>();
	// Use this for initialization
	void Start () {
	
	}

	public void SetLowRes ()
	{
		for (int i = 0; i < AllMaterials.Count; i++) {
			Material m = AllMaterials[i];

			// The lists pair by index, so AllLowResMaterials needs at least as many entries as
			// AllMaterials.
			Texture lowRes = AllLowResMaterials[i];

			m.mainTexture = lowRes;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
