using UnityEngine;

public class TrailTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Debug input: S shifts the rigidbody's transform by the current x and z plus a small
		// upward step.
		if (Input.GetKeyDown(KeyCode.S))
			rigidbody.transform.position += new Vector3(transform.position.x, 5f*Time.deltaTime, transform.position.z);
	}
}
