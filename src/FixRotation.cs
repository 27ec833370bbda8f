using UnityEngine;


/// <summary>
/// Keeps the rotation from Start on every frame, even when a parent rotates.
/// </summary>
public class FixRotation : MonoBehaviour {

    private Quaternion rot;

	// Use this for initialization
	void Start () {
        rot = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
        transform.rotation = rot;
	}
}
