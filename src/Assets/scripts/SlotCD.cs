/*
 * Drives a weapon-slot HUD widget whose background, bar and icon textures and bar width follow a
 * cooldown mode and a usage value. SetIconTextures must run before SetStatus, because it supplies
 * iconTextures and records the bar's full width. SetStatus then swaps texture sets, resizes the
 * bar and toggles the overheat and infinite overlays. Update reads the stored mode to start or
 * stop the looping animations.
 */
using UnityEngine;

public class SlotCD : MonoBehaviour
{
	/// <summary>
	/// Minimum change in usage before the Recovery and default modes redraw the bar.
	/// </summary>
	public float refreshDelta;
	/// <summary>
	/// thresholds[0] and thresholds[1] split usage into three texture sets, with index 0 used for
	/// the highest usage.
	/// </summary>
	public float[] thresholds;
	public Texture[] barTextures;
	public Texture[] bgTextures;
	/// <summary>
	/// Full bar width, captured from the bar's pixel inset by SetIconTextures; -1 means it has not
	/// been captured yet.
	/// </summary>
	private float barWidth = -1.0f;

	private GUITexture bg;
	private GUITexture icon;
	private GUITexture bar;
	private GUITexture overHeatBg;
	private GUITexture overHeat;
	private GUITexture infiniteBg;
	private GUITexture infinite;

	private Texture[] iconTextures;
	private Vector2 pos;
	private float usage;
	private ShoulderGunShooting.CoolDownMode mode;
	private Color defaultColor;

	void Awake ()
	{
		bg = transform.FindChild("SlotBg").gameObject.guiTexture;
		icon = transform.FindChild("SlotIcon").gameObject.guiTexture;
		bar = transform.FindChild("SlotBar").gameObject.guiTexture;
		overHeatBg = transform.Find("SlotOverHeatBg").gameObject.guiTexture;
		overHeat = transform.Find("SlotOverHeat").gameObject.guiTexture;
		infiniteBg = transform.Find("SlotInfiniteBg").gameObject.guiTexture;
		infinite = transform.Find("SlotInfinite").gameObject.guiTexture;

		// Saved so Update can put the icon back to its starting color when the animations stop.
		defaultColor = icon.color;

		icon.animation.wrapMode = WrapMode.Loop;
		overHeat.animation.wrapMode = WrapMode.Loop;
		infinite.animation.wrapMode = WrapMode.Loop;

		overHeatBg.enabled = false;
		overHeat.enabled = false;
		infiniteBg.enabled = false;
		infinite.enabled = false;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Update only plays and stops the animations; which overlays are visible is decided by
		// SetStatus.
		if (mode == ShoulderGunShooting.CoolDownMode.Full)
		{
			icon.animation.Play();
			infinite.animation.Play();

			if (overHeat.animation.isPlaying)
				overHeat.animation.Stop();
		} else if (mode == ShoulderGunShooting.CoolDownMode.Recovery)
		{
			icon.animation.Play();
			overHeat.animation.Play();

			if (infinite.animation.isPlaying)
				infinite.animation.Stop();
		}
		else
		{
			if (icon.animation.isPlaying)
				icon.animation.Stop();

			if (overHeat.animation.isPlaying)
				overHeat.animation.Stop();

			if (infinite.animation.isPlaying)
				infinite.animation.Stop();

			icon.color = defaultColor;
		}
	}

	public void SetStatus (ShoulderGunShooting.CoolDownMode newMode, float newUsage)
	{
		// Full mode always takes the new usage and shows texture set 0 with the infinite overlay.
		if (newMode == ShoulderGunShooting.CoolDownMode.Full)
		{
			usage = newUsage;
			
			if (bg.texture != bgTextures[0])
				bg.texture = bgTextures[0];
			if (bar.texture != barTextures[0])
				bar.texture = barTextures[0];
			if (icon.texture != iconTextures[0])
				icon.texture = iconTextures[0];
			
			SetBar (usage);
			overHeatBg.enabled = true;
			overHeat.enabled = false;
			infinite.enabled = true;
			infiniteBg.enabled = true;
		}
		else if (newMode == ShoulderGunShooting.CoolDownMode.Recovery)
		{
			if (bg.texture != bgTextures[2])
				bg.texture = bgTextures[2];
			if (bar.texture != barTextures[2])
				bar.texture = barTextures[2];
			if (icon.texture != iconTextures[2])
				icon.texture = iconTextures[2];

			// Recovery always shows set 2 with the overheat overlay, but redraws the bar only
			// after usage has moved by refreshDelta.
			if (Mathf.Abs (usage - newUsage) >= refreshDelta)
			{
				usage = newUsage;
				SetBar (usage);
			}
			overHeatBg.enabled = true;
			overHeat.enabled = true;
			infinite.enabled = false;
			infiniteBg.enabled = false;
		}
		else
		{
			if (Mathf.Abs (usage - newUsage) >= refreshDelta)
			{
				usage = newUsage;
				// With thresholds {70, 30}, usage 80 picks set 0, usage 50 picks set 1, and usage
				// 30 picks set 2 because the middle test is strict.
				if (usage >= thresholds[0])
				{
					if (bg.texture != bgTextures[0])
						bg.texture = bgTextures[0];
					if (bar.texture != barTextures[0])
						bar.texture = barTextures[0];
					if (icon.texture != iconTextures[0])
						icon.texture = iconTextures[0];
				}
				else if (usage > thresholds[1] && usage < thresholds[0])
				{
					if (bg.texture != bgTextures[1])
						bg.texture = bgTextures[1];
					if (bar.texture != barTextures[1])
						bar.texture = barTextures[1];
					if (icon.texture != iconTextures[1])
						icon.texture = iconTextures[1];
				}
				else
				{
					if (bg.texture != bgTextures[2])
						bg.texture = bgTextures[2];
					if (bar.texture != barTextures[2])
						bar.texture = barTextures[2];
					if (icon.texture != iconTextures[2])
						icon.texture = iconTextures[2];
				}
				SetBar (usage);
			}
			else if (newUsage < 1)
			{
				if (bg.texture != bgTextures[2])
					bg.texture = bgTextures[2];
				if (bar.texture != barTextures[2])
					bar.texture = barTextures[2];
				if (icon.texture != iconTextures[2])
					icon.texture = iconTextures[2];
				SetBar (usage);
			}
			else if (newUsage >= 100)
			{
				usage = 100;
				if (bg.texture != bgTextures[0])
					bg.texture = bgTextures[0];
				if (bar.texture != barTextures[0])
					bar.texture = barTextures[0];
				if (icon.texture != iconTextures[0])
					icon.texture = iconTextures[0];
				SetBar (usage);
			}
			overHeat.enabled = false;
			overHeatBg.enabled = false;
			infinite.enabled = false;
			infiniteBg.enabled = false;
		}
		// Stored last so the next Update picks the animations for the new mode.
		mode = newMode;
	}

	public void SetBar (float newUsage)
	{
		// The bar shrinks as usage rises: usage 25 with a full width of 200 gives 200 * 75 / 100 =
		// 150.
		float width = barWidth * ((100 - newUsage) / 100);
		Rect rect = bar.pixelInset;
		rect.width = width;
		bar.pixelInset = rect;
	}

	public void SetIconTextures (Texture[] newIconTextures, Vector2 newPos)
	{
		iconTextures = newIconTextures;
		pos = newPos;

		if (bg && bgTextures.Length > 0)
		{
			bg.texture = bgTextures[0];
			CustomGUITexture cgt = bg.GetComponent ("CustomGUITexture") as CustomGUITexture;
			cgt.Resize ();
		}
		if (icon && iconTextures.Length > 0)
		{
			icon.texture = iconTextures[0];
			// The y value is negated and lowered by the texture height, so pos.y measures downward
			// to the icon's top edge; pos.y 10 with a 64-pixel texture gives -74.
			icon.pixelInset = new Rect (pos.x, (int)(pos.y * -1 - iconTextures[0].height), 
			                            iconTextures[0].width, iconTextures[0].height);
			CustomGUITexture cgt = icon.GetComponent ("CustomGUITexture") as CustomGUITexture;
			// The new inset is handed over as the default before Resize is called.
			cgt.SetDefaultInset (icon.pixelInset);
			cgt.Resize ();
		}

		if (bar && barTextures.Length > 0)
		{
			bar.texture = barTextures[0];
			CustomGUITexture cgt = bar.GetComponent ("CustomGUITexture") as CustomGUITexture;
			// Only the first call records the width, because SetBar later shrinks the inset and a
			// second reading would be too small.
			if (barWidth < 0.0f)
				barWidth = bar.pixelInset.width;
			cgt.Resize ();
		}
	}
}
