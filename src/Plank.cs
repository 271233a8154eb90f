using UnityEngine;

public class Plank : MonoBehaviour {
    void Start() {
        // Starts asleep so the piece stays put until something disturbs it.
        GetComponent<Rigidbody>().Sleep();
    }

    // Update is called once per frame
    void Update () 
    {
    
    }
}
