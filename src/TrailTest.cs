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
		// Debug input: S shifts the rigidbody's transform a small step upward.
		if (Input.GetKeyDown(KeyCode.S))
			rigidbody.transform.position += new Vector3(0f, 5f*Time.deltaTime, 0f);
	}
}
