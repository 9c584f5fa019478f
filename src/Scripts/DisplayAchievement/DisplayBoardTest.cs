using UnityEngine;

public class DisplayBoardTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Loops the default animation forever.
		animation.wrapMode = WrapMode.Loop;
		animation.Play();
	}
	
	// Update is called once per frame
	void Update ()
	{		
	}
}
