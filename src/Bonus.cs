using UnityEngine;

public class Bonus : MonoBehaviour
{
    /// <summary>
    /// The marker holds only this type. Start and Update do nothing.
    /// </summary>
    public BonusType bonusType;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
