using UnityEngine;

public class PlayerScores : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		UpdateScore();
	}

	
	public void UpdateScore()
	{	
	}
}
