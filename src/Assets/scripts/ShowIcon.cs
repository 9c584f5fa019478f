/*
 * Shows an edge-of-screen indicator for a target that is within range of the player but off
 * camera, and colors it by distance band. Update looks the player up again by tag whenever it is
 * missing. It recomputes through SetRef while a target exists and both arrays hold at least three
 * entries. Once SetTarget has run and the target is gone, it destroys its parent object, or
 * itself.
 */
using UnityEngine;

public class ShowIcon : MonoBehaviour
{
	public GameObject target;
	public float[] detectDist;
	public Color[] detectColor;

	private Vector3 viewportPoint;
	/// <summary>
	/// Viewport-space bounds that keep the indicator inside the screen frame.
	/// </summary>
	private static float xMin = -0.005f;
	private static float yMin = -0.01f;
	private static float xMax = 0.95f;
	private static float yMax = 0.915f;

	private GUITexture icon;
	private GameObject player;

	private bool inited = false;

	void Awake()
	{
		icon = gameObject.guiTexture;
	}

	// Use this for initialization
	void Start ()
	{
		GetPlayer ();
		SetRef ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!player)
			GetPlayer ();
		if (target)
		{
			if (detectColor.Length >= 3 && detectDist.Length >= 3)
				SetRef ();
		}
		else if (inited)
		{
			if ((transform.parent).gameObject)
				Destroy ((transform.parent).gameObject);
			else
				Destroy (gameObject);
		}
	}

	public void SetRef ()
	{
		if (icon && target)
		{
			Vector3 pt = Camera.main.WorldToViewportPoint (target.transform.position);
			// Nothing is recomputed while the target's viewport point is unchanged, so the icon
			// keeps its last state.
			if (viewportPoint != pt)
			{
				viewportPoint = pt;
				if (player)
				{
					float dist = Vector3.SqrMagnitude (player.transform.position - target.transform.position);
					// Squared distances avoid a square root; detectDist[2] is the outer range, and
					// beyond it the icon is hidden.
					if (dist <= detectDist[2] * detectDist[2])
					{
						// A target that is already visible on screen needs no indicator.
						if (viewportPoint.x > 0.0f && viewportPoint.x < 1.0f &&
						    viewportPoint.y > 0.0f && viewportPoint.y < 1.0f)
						    icon.enabled = false;
						else
						{
							float x;
							float y;
							// Inside the screen the coordinate is mapped linearly, e.g. x 0.5
							// gives -0.005 + 0.5 * 0.955 = 0.4725.
							if (viewportPoint.x < 0f)
							    x = xMin;
							else if (viewportPoint.x > 1f)
							    x = xMax;
							else
							    x = xMin + viewportPoint.x * (xMax - xMin);
							if (viewportPoint.y < 0f)
							    y = 0f;
							else if (viewportPoint.y > 1f)
							    y = yMax;
							else
							    y = yMin + viewportPoint.y * (yMax - yMin);

							icon.transform.position = new Vector3 (x, y, icon.transform.position.z);
							if (detectColor.Length > 0)
							{
								// Within detectDist[0] the icon uses detectColor[0], up to
								// detectDist[1] it uses detectColor[1], and farther out it uses
								// detectColor[2].
								if (dist <= detectDist[0] * detectDist[0])
									icon.color = detectColor[0];
								else if (dist > detectDist[0] * detectDist[0] && dist <= detectDist[1] * detectDist[1])
									icon.color = detectColor[1];
								else
									icon.color = detectColor[2];
							}
							icon.enabled = true;
						}
					}
					else
						icon.enabled = false;
				}
				else
					icon.enabled = false;
			}
		}
	}

	private void GetPlayer ()
	{
		player = GameObject.FindWithTag("Player");
	}

	/// <summary>
	/// Relies on icon having been set in Awake; setting inited lets Update destroy the indicator
	/// once this target disappears.
	/// </summary>
	public void SetTarget (GameObject newTarget, Texture newIcon)
	{
		target = newTarget;
		icon.texture = newIcon;
		inited = true;
	}
}
