using UnityEngine;


public class PointType : MonoBehaviour
{

    public PointTypeEnum Type;
    public GameObject Prefab;

    /// <summary>
    /// A linked prefab is spawned at this marker and parented to it, so it moves and is destroyed
    /// with the marker.
    /// </summary>
    void Awake()
    {
        //if prefab attached, instantiate and parent
        if(Prefab)
        {
			GameObject temp = Instantiate(Prefab) as GameObject;
			temp.transform.position = transform.position;
			temp.transform.parent = transform;
        }
    }

    void Update()
    {

    }

}
