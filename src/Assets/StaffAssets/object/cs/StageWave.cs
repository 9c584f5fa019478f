using UnityEngine;

public enum WaveSpawnType
{
	MOB_NORMAL,
	MOB_NORMAL_P,
	MOB_BOSS,
	MOB_BOSS_P,
	MOB_ROBOT_LV1,
	MOB_ROBOT_LV2,
	MOB_RANDOM_EXCEPT_ROBOT,
}
/**
 * WaveData:每波次的生成数据
 * _timeToSpawn:当波次时间，从当前stage开始时算起
 * _spawnCount:生成多少个_spawnType类型的mob
 * _spawnType:生成的mob类型
 */
[System.Serializable]
public class WaveData
{
	public int _timeToSpawn;
	public int _spawnCount;
	public WaveSpawnType _spawnType;
}
/**
 * RandWaveData:每随机波次的生成数据
 * 与WaveData数据有相似性,
 * 但需要注意的是，WaveData的生成是一个时间点,
 * 而RandWaveData则是在给定的时间间隔里生成一段**随机时间**的mob
 * _timeToSpawn:开始此随机波次的最大事件
 * _maxSpawnCount:最大生成数量
 * _intervalToSpawn:生成间隔,在开始生成波次后，间隔时间生成**随机时间**的mob
 * _spawnCount:当_spawnType=MOB_RANDOM_EXCEPT_ROBOT时，表示为几种之间的随机，
 *             如果>3,则为Normal_P, Boss, Normal_P, Boss_P 至今
 *             如果<=3,则为Normal_P, Normal_P, Boss, Boss||Boss_P
 * _spawnType:可能生成的mob类型或类型集合
 */
[System.Serializable]
public class RandWaveData
{
	public int _timeToSpawn;
	public int _maxSpawnCount;
	public int _intervalToSpawn;
	
	public int _spawnCount;
	public WaveSpawnType _spawnType;
	
	[HideInInspector]
	public float _lastSpawnTime;
	[HideInInspector]
	public int _curSpawnCount;
}

[System.Serializable]
public class MobUpgradeData
{
	public float _lifeMultiplier;
	public float _speedMultiplier;
	public float _powerMultiplier;
	public float _scoreMultiplier;
}

/**
 * StageWaveData:每各stage的生成数据
 * _stageBegin:开始stage值
 * _stageEnd:结束stage值
 * _maxSpawnCount:可生成的最大数量
 * _maxMobCountInTime:同时生成的最大数量
 * _mobUpgradeData:mob自动强化属性
 * _waveDataArray:各个波次信息
 * _randWaveDataArray:各随机波次信息
 */
[System.Serializable]
public class StageWaveData
{
	public int _stageBegin;
	public int _stageEnd;
	public int _maxSpawnCount;
	public int _maxMobCountInTime;
	public MobUpgradeData _mobUpgradeData;
	
	public WaveData[] _waveDataArray;
	public RandWaveData[] _randWaveDataArray;
}



/**
 * SceneWaveData:每个场景的生成数据
 * _mob:Normal类型的mob
 * _mobP:Normal_P类型的mob
 * _mobBoss:Boss类型的mob
 * _mobBossP:Boss_P类型的mob
 * _mobRobotLv1:Robot Lv1类型的mob(赏金类型）
 * _mobRobotLv2:Robot Lv2类型的mob(赏金类型）
 * _stageWaveDataArray:stage波次信息集合
 */
public class SceneWaveData : MonoBehaviour
{
	public GameObject _mob;
	public GameObject _mobP;
	public GameObject _mobBoss;
	public GameObject _mobBossP;
	public GameObject _mobRobotLv1;
	public GameObject _mobRobotLv2;
	public StageWaveData[] _stageWaveDataArray;
	
	public StageWaveData getStageWaveData(int stage)
	{
		for(int i = _stageWaveDataArray.Length-1;i>=0;i--)
		{
			if(stage>=_stageWaveDataArray[i]._stageBegin 
				&& stage<=_stageWaveDataArray[i]._stageEnd)
				return _stageWaveDataArray[i];
		}
		
		return null;
	}
	
	public GameObject getGameObjectOfType(WaveSpawnType type)
	{
		switch(type)
		{
			case WaveSpawnType.MOB_NORMAL:
			return _mob;
			case WaveSpawnType.MOB_NORMAL_P:
			return _mobP;
			case WaveSpawnType.MOB_BOSS:
			return _mobBoss;
			case WaveSpawnType.MOB_BOSS_P:
			return _mobBossP;
			case WaveSpawnType.MOB_ROBOT_LV1:
			return _mobRobotLv1;
			case WaveSpawnType.MOB_ROBOT_LV2:
			return _mobRobotLv2;
			case WaveSpawnType.MOB_RANDOM_EXCEPT_ROBOT:
			//随机返回除类型>=4(WaveSpawnType.MOB_ROBOT_LV1)其他类型       
			return getGameObjectOfType((WaveSpawnType)Mathf.Floor(Random.Range(0,4)));			
			
			default:
			return null;
		}
	}
}
