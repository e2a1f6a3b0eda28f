/*
 * On Awake, instantiates the optional Prefab at this object's position as its child; Type holds
 * this point's enum value.
 */
using UnityEngine;


public class PointType : MonoBehaviour
{

    public PointTypeEnum Type;
    public GameObject Prefab;

    void Awake()
    {
        //if prefab attached, instantiate and parent
        if(Prefab)
        {
			GameObject prefabInstance = Instantiate(Prefab) as GameObject;
			prefabInstance.transform.position = transform.position;
			prefabInstance.transform.parent = transform;
        }
    }

    void Update()
    {

    }

}
