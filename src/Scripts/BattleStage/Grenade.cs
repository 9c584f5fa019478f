/*
 * Caches the object's direct children on Awake and mirrors its own enabled state onto them. On
 * disable it also moves itself to the origin and clears its rotation.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
	// private
	private GameObject[] childs;
	
	/* ***
	 * Functions
	 * ***
	 */
	
	// Use this for initialization
	void Awake ()
	{
		// Children are captured once here, so any child added later is not toggled.
		childs = new GameObject[transform.GetChildCount()];
		
		for(int i=0;i<transform.GetChildCount();i++)
			childs[i] = transform.GetChild(i).gameObject;
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{			
	}

	void OnEnable()
	{
		// Children that have been destroyed compare as false and are skipped.
		foreach(GameObject child in childs){
			if(child)
				child.active=true;
		}
	}
	
	void OnDisable()
	{
		foreach(GameObject child in childs){
			if(child)
				child.active=false;
		}
		transform.position = new Vector3(0, 0, 0);
		transform.rotation = Quaternion.identity;
	}

}
