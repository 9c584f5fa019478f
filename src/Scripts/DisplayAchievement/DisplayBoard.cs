/*
 * Shows an icon texture and a description texture, then destroys its own game object once more
 * than TimeToDisplay seconds have passed since Start.
 */
using UnityEngine;

public class DisplayBoard : MonoBehaviour
{
	public float TimeToDisplay;
	
	public GUITexture icon;
	public GUITexture desc;
	
	private float startTime;

	// Use this for initialization
	void Awake ()
	{
	}
	
	void Start ()
	{
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(startTime + TimeToDisplay < Time.time)
			Destroy(gameObject);
	}
	
	public void SetAchItem(Texture iconTexture, Texture descTexture)
	{
		// Either texture slot may be unassigned, and unassigned slots are skipped.
		if(icon)
			icon.texture = iconTexture;
		if(desc)
			desc.texture = descTexture;
	}
}
