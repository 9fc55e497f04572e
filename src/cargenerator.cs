/*
 * Spawns copies of carsample in a row along z and slides itself, with every child car, toward
 * negative z by relspeed each frame. carinfo on each copy decrements livecars once the car falls
 * behind, which frees a slot for another spawn.
 */
using UnityEngine;

public class cargenerator : MonoBehaviour {

    // Car sample
    public GameObject controlcube;
    public GameObject carsample;
    GameObject carclone;
    public Vector3 pos;
    public int livecars;
    public int carid;
    public float relativez;
    public int cartype;

    // Speed is synchronized with other generators
    public float relspeed;

    private float timer;
    public int maxcars = 16; // This so it won't crash if something goes wrong.
    public float carsdistance = 10.0f; //In units.
    public float carappartchance = 0.1f;
    public float extratime = 0.01f;
    void Update()
    {
        // This is an unbounded random walk: each frame the gap shifts by up to plus or minus
        // carappartchance.
        carsdistance += Random.Range(-carappartchance, carappartchance);
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - relspeed);

        if (Time.time >= timer + extratime)
        {
            if (livecars < maxcars)
            {
                timer = Time.time;
                carid++;
                livecars++;
                if (carclone)
                {
                    // This is the previous car's current world z, which has already moved with
                    // this generator; for example, z 30 with a gap of 10 places the new car at z
                    // 40.
                    relativez = carclone.transform.position.z;
                }
                
                pos = new Vector3(pos.x, carsample.transform.position.y, relativez + carsdistance);
                carclone = Instantiate(carsample, pos, Quaternion.Euler(0f, 0f, 0f));
                carclone.transform.parent = gameObject.transform;
                carclone.GetComponent<carinfo>().enabled = true;
                carclone.GetComponent<carinfo>().cartype = cartype;
                // Ids rise by one per spawn, and maincontrol steps to the next car by adding one
                // to its id.
                carclone.GetComponent<carinfo>().carid = carid;
                
            }


        }
    }

}
