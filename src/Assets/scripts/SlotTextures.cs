/*
 * An inspector-filled lookup of slot textures and screen positions for each gun type and facing.
 * GetTextures returns the texture array for a type and direction. GetPos returns a position for
 * the same pair, taking the first set when slot is 1 and the second set for any other slot. Pairs
 * that match no branch fall back to a null array or a zero vector.
 */
using UnityEngine;

public class SlotTextures : MonoBehaviour
{
	/// <summary>
	/// One texture array for each gun type and direction, returned as-is by GetTextures.
	/// </summary>
	public Texture[] laserGunFrontTextures;
	public Texture[] laserGunSideTextures;
	public Texture[] machineGunFrontTextures;
	public Texture[] machineGunSideTextures;
	public Texture[] shotGunFrontTextures;
	public Texture[] shotGunSideTextures;
	public Texture[] launcherFrontTextures;
	public Texture[] launcherSideTextures;

	/// <summary>
	/// Positions returned when slot is 1.
	/// </summary>
	public Vector2 laserGunFrontPos;
	public Vector2 laserGunSidePos;
	public Vector2 machineGunFrontPos;
	public Vector2 machineGunSidePos;
	public Vector2 shotGunFrontPos;
	public Vector2 shotGunSidePos;
	public Vector2 launcherFrontPos;
	public Vector2 launcherSidePos;

	/// <summary>
	/// Positions returned for any slot other than 1.
	/// </summary>
	public Vector2 laserGunFrontPos2;
	public Vector2 laserGunSidePos2;
	public Vector2 machineGunFrontPos2;
	public Vector2 machineGunSidePos2;
	public Vector2 shotGunFrontPos2;
	public Vector2 shotGunSidePos2;
	public Vector2 launcherFrontPos2;
	public Vector2 launcherSidePos2;

	public SlotTextures()
	{
	}

	public Texture[] GetTextures (Gun.GunType gunType, Gun.GunDir gunDir)
	{
		// Stays null when the pair matches no branch, so callers must cope with a null array.
		Texture[] tex = null;
		if (gunType == Gun.GunType.LaserGun && gunDir == Gun.GunDir.Front)
			tex = laserGunFrontTextures;
		else if (gunType == Gun.GunType.LaserGun && gunDir == Gun.GunDir.Side)
			tex = laserGunSideTextures;
		else if (gunType == Gun.GunType.MachineGun && gunDir == Gun.GunDir.Front)
			tex = machineGunFrontTextures;
		else if (gunType == Gun.GunType.MachineGun && gunDir == Gun.GunDir.Side)
			tex = machineGunSideTextures;
		else if (gunType == Gun.GunType.ShotGun && gunDir == Gun.GunDir.Front)
			tex = shotGunFrontTextures;
		else if (gunType == Gun.GunType.ShotGun && gunDir == Gun.GunDir.Side)
			tex = shotGunSideTextures;
		else if (gunType == Gun.GunType.Launcher && gunDir == Gun.GunDir.Front)
			tex = launcherFrontTextures;
		else if (gunType == Gun.GunType.Launcher && gunDir == Gun.GunDir.Side)
			tex = launcherSideTextures;

		return tex;
	}

	public Vector2 GetPos (Gun.GunType gunType, Gun.GunDir gunDir, int slot)
	{
		// new Vector2() is (0, 0), which is returned when no branch matches.
		Vector2 pos = new Vector2 ();
		if (gunType == Gun.GunType.LaserGun && gunDir == Gun.GunDir.Front)
		{
			// Slot 1 selects the first position set; 0, 2 or any other value selects the Pos2
			// field.
			if (slot == 1)
				pos = laserGunFrontPos;
			else
				pos = laserGunFrontPos2;
		}
		else if (gunType == Gun.GunType.LaserGun && gunDir == Gun.GunDir.Side)
		{
			if (slot == 1)
				pos = laserGunSidePos;
			else
				pos = laserGunSidePos2;
		}
		else if (gunType == Gun.GunType.MachineGun && gunDir == Gun.GunDir.Front)
		{
			if (slot == 1)
				pos = machineGunFrontPos;
			else
				pos = machineGunFrontPos2;
		}
		else if (gunType == Gun.GunType.MachineGun && gunDir == Gun.GunDir.Side)
		{
			if (slot == 1)
				pos = machineGunSidePos;
			else
				pos = machineGunSidePos2;
		}
		else if (gunType == Gun.GunType.ShotGun && gunDir == Gun.GunDir.Front)
		{
			if (slot == 1)
				pos = shotGunFrontPos;
			else
				pos = shotGunFrontPos2;
		}
		else if (gunType == Gun.GunType.ShotGun && gunDir == Gun.GunDir.Side)
		{
			if (slot == 1)
				pos = shotGunSidePos;
			else
				pos = shotGunSidePos2;
		}
		else if (gunType == Gun.GunType.Launcher && gunDir == Gun.GunDir.Front)
		{
			if (slot == 1)
				pos = launcherFrontPos;
			else
				pos = launcherFrontPos2;
		}
		else if (gunType == Gun.GunType.Launcher && gunDir == Gun.GunDir.Side)
		{
			if (slot == 1)
				pos = launcherSidePos;
			else
				pos = launcherSidePos2;
		}
		return pos;
	}
}
