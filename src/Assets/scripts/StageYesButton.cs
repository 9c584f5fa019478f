/*
 * A button that is active only in the Restart or Quit stage state. When it is tapped or clicked,
 * it plays its sound and calls Restart or Quit on the StartStage object found by name, whichever
 * matches the current state. Update handles a single touch, highlights the button while the touch
 * is over it, and acts only on a release that followed a press on the button.
 */
using UnityEngine;

public class StageYesButton : CustomButtonTextures
{
	private StartStage stageScript;
	private GUITexture gui;
	/// <summary>
	/// Records that the current touch began over this button, so that merely releasing over it does
	/// nothing.
	/// </summary>
	private bool touchBegan = false;

	// Use this for initialization
	void Start ()
	{
		GameObject scriptHolder;
		
		scriptHolder = GameObject.Find ("StartStage");
		stageScript = scriptHolder.GetComponent ("StartStage") as StartStage;
		gui = GetComponent<GUITexture> ();
		touchBegan = false;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if (stageScript.GetStageState() == StartStage.StageState.Restart ||
		    stageScript.GetStageState() == StartStage.StageState.Quit)
		{
			ButtonEnabled (true);

			// touch
			int touchCnt = Input.touchCount;
			// Input is read only when exactly one touch is active.
			if (touchCnt == 1)
			{
				for (int i = 0; i < touchCnt; i++)
				{
					Touch touch = Input.GetTouch (i);
					if (gui.HitTest (touch.position, Camera.main))
					{
						switch (touch.phase)
						{
						case TouchPhase.Began:
							touchBegan = true;
							Touched (true);
							break;
						case TouchPhase.Moved:
						case TouchPhase.Stationary:
							Touched (true);
							break;
						case TouchPhase.Ended:
							if (touchBegan)
								PerformAction ();
							touchBegan = false;
							Touched (false);
							break;
						default:
							touchBegan = false;
							Touched (false);
							break;
						}
						// Leaves the loop once the touch has been handled over this button.
						break;
					}
					else
						Touched (false);
				}
			}
		}
		else
		{
			ButtonEnabled(false);
			Touched (false);
		}
	}

	void OnMouseDown ()
	{
		PerformAction ();
	}
	
	void PerformAction ()
	{
		// OnMouseDown also calls this, so the state decides here which StartStage action runs; in
		// any other state nothing happens.
		if (stageScript.GetStageState() == StartStage.StageState.Restart)
		{
			audio.Play ();
			stageScript.Restart ();
		}
		else if (stageScript.GetStageState() == StartStage.StageState.Quit)
		{
			audio.Play ();
			stageScript.Quit ();
		}
	}
}
