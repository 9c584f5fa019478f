using UnityEngine;

/// <summary>
/// Holds the power, armor and speed values set in the inspector.
/// </summary>
public class Core : MonoBehaviour {

	public float power;
	public float armor;
	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public float GetPower()
    {
        return power;
    }

    public float GetArmor()
    {
        return armor;
    }

    public float GetSpeed()
    {
        return speed;
    }

}
