/*
 * Shows a leaderboard button only on iPhone in the non-Lite build, and removes itself everywhere
 * else. It is active only while StartFactory is in the Achievement or Open state. A tap that
 * starts and ends on the button, or a mouse click, opens the Game Center all-time score board, or
 * asks the player to sign in first.
 */
using UnityEngine;

public class LeaderboardButton : CustomButtonTextures
{

	StartFactory factoryScript;

	private GUITexture gui;
	private bool touchBegan;


	void Start()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer || IronSlaysMain.isLite) {  //Liteでリーダーボードを非表示
			// Disabled as well as destroyed so Update never runs without factoryScript and gui
			// being set.
			enabled = false;
			Destroy(gameObject);
			return;
		}

		
		GameObject sf = GameObject.Find("StartFactory");
		factoryScript = sf.GetComponent("StartFactory")as StartFactory;

		
		gui = GetComponent<GUITexture>();
		touchBegan = false;
	}

	void Update()
	{
		if (factoryScript.GetFactoryState() == StartFactory.FactoryState.Achievement ||
			factoryScript.GetFactoryState() == StartFactory.FactoryState.Open)
		{
			ButtonEnabled(true);
			
			int tc = Input.touchCount;
			// Only single-finger touches are handled, so the loop runs once.
			if (tc == 1)
			{
				for (int i = 0; i < tc; i++)
				{
					Touch t = Input.GetTouch(i);
					if (gui.HitTest(t.position, Camera.main))
					{
						switch(t.phase)
						{
						case TouchPhase.Began: touchBegan = true; Touched(true); break;
						case TouchPhase.Stationary: case TouchPhase.Moved: Touched(true); break;
						// The action fires only if the same touch also began on the button, so a
						// finger dragged onto it and lifted does nothing.
						case TouchPhase.Ended: if (touchBegan) PerformAction(); touchBegan = false; Touched(false); break;
						default: touchBegan = false; Touched(false); break;
						}
						break;
					}
					// Reached only when the touch is off the button, and clears the pressed look.
					Touched(false);
				}
			}
			
		}
		else
		{
			ButtonEnabled(false);
			Touched(false);
		}
	}
	
	void OnMouseDown()
	{
		PerformAction();
	}
	
	void PerformAction()
	{
		PlaySound();
		
		if(!IronSlaysMain.isLite){//Liteでリーダーボードを非表示
			if (GameCenterBinding.isPlayerAuthenticated())
			{
				// The leaderboard id is the shared product prefix plus "totalscore".
				GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime,ItemMallManager.productPrefix + "totalscore");
			}
			else {
				GameCenterBinding.authenticateLocalPlayer();
			}
		}
	}

}
