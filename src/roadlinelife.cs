using UnityEngine;

public class roadlinelife : MonoBehaviour {
    public GameObject controlcube;
    public GameObject parent;

    // When the line falls behind by this distance - remove it
    public float distance = 20.0f;
    void Update()
    {
        // With distance 20 and controlcube at z 0, a line is removed once its z falls below -20.
        if (gameObject.transform.position.z + distance < controlcube.transform.position.z)
        {
            // parent must hold the roadlinegenerator whose count this line uses.
            parent.GetComponent<roadlinegenerator>().livelines--;
            Destroy(gameObject);
        }
    }
}
