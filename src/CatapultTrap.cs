/*
 * Catapult trap that reacts to a collider on the masked layer entering its trigger. It plays the
 * wind-up sound, fires the Shoot animation, and switches that object's PlatformInputController to
 * catapult movement.
 */
using UnityEngine;

public class CatapultTrap : MonoBehaviour 
{
    public LayerMask layerMask;

    public Vector3 ShootDirection;

    public float Force;

    public AudioClip SpiralSound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider Collider)
    {
        // Matches only when the mask equals exactly this layer's single bit. For example, layer 8
        // needs the value 256, and a mask with several layers set never matches.
        if (((1 << Collider.gameObject.layer) == this.layerMask.value))
        {
            // ゼンマイ音を鳴らす
            NGUITools.PlaySound(this.SpiralSound);

            GetComponent<Animator>().SetTrigger("Shoot");
            
            // プラットフォームの入力を停止してカタパルトの直線移動に切り替える。
            Collider.GetComponent<PlatformInputController>().HitByCatapult();
        }
    }
}
