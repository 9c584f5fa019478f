/*
 * Shows a count as "current/max" and redraws the text whenever either number changes; for example,
 * counts 3 and 10 show "3/10".
 */
using UnityEngine;

public class ChangeLabel : MonoBehaviour
{
	private int mobCount;
	private int maxMobCount;

	// Use this for initialization
	void Start ()
	{
		guiText.text = string.Empty;
		mobCount = 0;
		maxMobCount = 0;
	}
	
	public void UpdateMaxMobCount(int num)
	{
		maxMobCount = num;
		guiText.text = mobCount + "/" + maxMobCount;
	}
	
	public void UpdateMobCount(int num)
	{
		mobCount = num;
		guiText.text = mobCount + "/" + maxMobCount;
	}
	
}
