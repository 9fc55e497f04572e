/*
 * Spawns copies of roadlinesample in a row along z under roadlineparent, at most one per extratime
 * seconds and up to maxlines. Unlike roadlinegenerator, it does not move itself.
 */
using UnityEngine;

public class envgenerator : MonoBehaviour {
    public GameObject roadlinesample;
    public GameObject roadlineparent;
    GameObject lineclone;
    public Vector3 pos;
    public int livelines;
    public float relativez;

    public int maxlines = 16; // This so it won't crash if something goes wrong.
    public float linedistance = 10.0f; //In units.
    public float extratime = 0.01f;
    private float timer;

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= timer + extratime)
        {
            if (livelines < maxlines)
            {
                timer = Time.time;
                livelines++;

                // relativez is taken from the newest clone here and again after spawning, so each
                // line lands linedistance beyond the last; for example, z 20 then 30.
                if (lineclone) { relativez = lineclone.transform.position.z; }
                pos = new Vector3(pos.x, roadlinesample.transform.position.y, relativez + linedistance);
                lineclone = Instantiate(roadlinesample, pos, Quaternion.Euler(0, 0, 0));
                lineclone.GetComponent<roadlinelife>().enabled = true;
                relativez = lineclone.transform.position.z; // for next element
                lineclone.transform.parent = roadlineparent.transform;

                
            }


        }
    }
}
