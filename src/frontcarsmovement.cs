/*
 * Shakes the object along z each frame by a random step within plus or minus vibration, with no
 * bound on the total drift.
 */
using UnityEngine;

public class frontcarsmovement : MonoBehaviour {
    public float vibration;

    // Update is called once per frame
    void Update () {
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + Random.Range(-vibration, vibration));
    }
}
