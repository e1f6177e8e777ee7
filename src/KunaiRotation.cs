using UnityEngine;
public class KunaiRotation : MonoBehaviour
{

    public float xSpeed = 0;
    public float ySpeed = 0;
    public float zSpeed = 0;
    // Use this for initialization
    void Start()
    {

	}
	
	// Update is called once per frame
	void Update()
    {
        // Speeds are in degrees per second; scaling by deltaTime keeps the spin rate independent
        // of frame rate.
        transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);
    }
}
