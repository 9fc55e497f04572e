/*
 * Destroys a spawned car once it is more than farlifedistance behind controlcube along z. It then
 * decrements livecars on parent's cargenerator so that another car can spawn.
 */
using UnityEngine;

public class carinfo : MonoBehaviour {
    public GameObject controlcube;
    public GameObject parent;
    /// <summary>
    /// These are the spots maincontrol stands the hero on, indexed by heroposz.
    /// </summary>
    public GameObject[] point;
    public int cartype;
    public int carid;

    // When the car gets near this distance - remove it
    public float farlifedistance = 20.0f;
    void Update()
    {
        if (gameObject.transform.position.z + farlifedistance < controlcube.transform.position.z)
        {
            parent.GetComponent<cargenerator>().livecars--;
            Destroy(gameObject);
        }
    }
}
