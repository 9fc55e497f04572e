/*
 * Spawns copies of roadlinesample linedistance apart along z as its children and slides itself and
 * them back by maincontrol's speed each frame. roadlinelife on each copy decrements livelines when
 * the line falls behind controlcube, so new lines keep appearing ahead, up to maxlines at once.
 */
using UnityEngine;

public class roadlinegenerator : MonoBehaviour {
    public GameObject controlcube;

    public GameObject roadlinesample;
    GameObject lineclone;
    public Vector3 pos;
    public int livelines;
    public float speed;
    public float relativez;

    private float timer;
    public int maxlines = 16; // This so it won't crash if something goes wrong.
    public float linedistance = 10.0f; //In units.
    public float extratime = 0.01f;

    // Update is called once per frame
    void Update()
    {
        speed = controlcube.GetComponent<maincontrol>().speed;
        // The step is per frame, not scaled by time; speed becomes 0 at game over.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - speed);

        if (Time.time >= timer + extratime)
        {
            if (livelines < maxlines)
            {
                // timer resets only on a spawn, so after sitting at maxlines the next free slot is
                // filled at once.
                timer = Time.time;
                livelines++;
                if (lineclone)
                {
                    relativez = lineclone.transform.position.z;
                }

                pos = new Vector3(pos.x, roadlinesample.transform.position.y, relativez + linedistance);
                lineclone = Instantiate(roadlinesample, pos, Quaternion.Euler(0f, 0f, 0f));
                lineclone.GetComponent<roadlinelife>().enabled = true;
                lineclone.transform.parent = gameObject.transform;
            }
        }
    }
}
