/*
 * Runs each stage's mob schedule. SceneWaveData holds the mob prefabs and the per-stage tables of
 * fixed and random waves. StageWave sits on the same object and picks the table for StartStage's
 * stage on the first frame the stage is in Start. From then on, each frame it spawns the waves
 * that are due within the alive and total caps, and it sets GameFinished once the kill count
 * reaches the stage's total. Each new mob stays in the Spawning state for one frame before it is
 * switched to Spawned.
 */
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
	
	/// <summary>
	/// Runtime state, hidden from the Inspector. _lastSpawnTime is in seconds since stage start,
	/// and _curSpawnCount counts this wave's spawns. BeginStage zeroes both, because these objects
	/// belong to the serialized table and otherwise keep their values between stages.
	/// </summary>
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
	
	/// <summary>
	/// Scans from the last entry back, so overlapping ranges resolve to the later entry: with
	/// [1..10] then [5..6], stage 5 gets the second. Both bounds are inclusive, and the result is
	/// null when no range holds the stage.
	/// </summary>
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
			// Random.Range with int bounds excludes its max, so this picks 0..3 (MOB_NORMAL to
			// MOB_BOSS_P) and recurses once with that type; Mathf.Floor leaves the whole number
			// unchanged.
			case WaveSpawnType.MOB_RANDOM_EXCEPT_ROBOT:
			//随机返回除类型>=4(WaveSpawnType.MOB_ROBOT_LV1)其他类型       
			return getGameObjectOfType((WaveSpawnType)Mathf.Floor(Random.Range(0,(int)WaveSpawnType.MOB_ROBOT_LV1)));			
			
			default:
			return null;
		}
	}
}

/**
 * StageWave:spawns the mobs of the current stage from its StageWaveData
 * Sits on the same GameObject as the SceneWaveData; StartStage is GameObject.Find("StartStage")
 * Works only while StageState.Start:
 * WaveData:_spawnCount mobs of _spawnType once _timeToSpawn seconds of the stage have passed
 * RandWaveData:one mob every _intervalToSpawn seconds from _timeToSpawn on, up to _maxSpawnCount
 * never more alive than _maxMobCountInTime and StartStage.CanSpawnMob(), never more in all than _maxSpawnCount
 * when _maxSpawnCount mobs are killed, StageState.GameFinished
 * _changeLabel:shows killed/_maxSpawnCount (may be left unset)
 */
public class StageWave : MonoBehaviour
{
	public ChangeLabel _changeLabel;
	
	private SceneWaveData _sceneWaveData;
	private StartStage _stageScript;
	private StageWaveData _stageWaveData;
	private int _stage;
	private bool _stageBegun = false;
	/// <summary>
	/// One counter per index of _waveDataArray, holding how many of that fixed wave have spawned;
	/// it is sized in BeginStage.
	/// </summary>
	private int[] _waveSpawnedCount;
	private GameObject[] _spawnPoints;
	private System.Collections.Generic.List<Mob01> _spawningMobs = new System.Collections.Generic.List<Mob01>();
	
	void Start()
	{
		_sceneWaveData = GetComponent<SceneWaveData>();
		GameObject obj = GameObject.Find("StartStage");
		if(obj) _stageScript = obj.GetComponent("StartStage") as StartStage;
	}
	
	void Update()
	{
		if(StartStage.stageState != StartStage.StageState.Start)
			return;
		
		// BeginStage runs only on the first frame Start is seen; if it finds no table,
		// _stageWaveData stays null and Update returns early from then on.
		if(!_stageBegun)
			BeginStage();
		if(_stageWaveData == null)
			return;
		
		//mobs spawned last frame have run their Start: now they join the battle
		foreach(Mob01 mob in _spawningMobs)
		{
			// A mob destroyed in between compares as false and is skipped.
			if(mob) mob.SetState(Mob01.State.Spawned);
		}
		_spawningMobs.Clear();
		
		// Wave times are measured from StartStage.stageTime, not from when this component started.
		float stageElapsed = Time.time - StartStage.stageTime;
		
		for(int i = 0;i<_stageWaveData._waveDataArray.Length;i++)
		{
			WaveData wave = _stageWaveData._waveDataArray[i];
			// Loops so that a wave whose time has come spawns as many mobs as the caps allow in
			// one frame, with the rest following on later frames as CanSpawn frees up. It breaks
			// on a spawn that returns false, because the count would not advance and the loop
			// would never end.
			while(stageElapsed >= wave._timeToSpawn 
				&& _waveSpawnedCount[i] < wave._spawnCount 
				&& CanSpawn())
			{
				if(!SpawnMob(wave._spawnType))
					break;
				_waveSpawnedCount[i]++;
			}
		}
		
		foreach(RandWaveData randWave in _stageWaveData._randWaveDataArray)
		{
			// Spawns at most one mob per random wave per frame. The first spawn waits only for
			// _timeToSpawn, and later ones need _intervalToSpawn more seconds: time 10 and
			// interval 5 give spawns on the first frames at or after 10, 15 and 20, until
			// _maxSpawnCount.
			if(stageElapsed >= randWave._timeToSpawn 
				&& randWave._curSpawnCount < randWave._maxSpawnCount 
				&& (randWave._curSpawnCount == 0 || stageElapsed >= randWave._lastSpawnTime + randWave._intervalToSpawn) 
				&& CanSpawn())
			{
				if(SpawnMob(randWave._spawnType))
				{
					randWave._curSpawnCount++;
					randWave._lastSpawnTime = stageElapsed;
				}
			}
		}
		
		int killedCount = StartStage.getTotalKilledMobCount();
		if(_changeLabel)
			_changeLabel.UpdateMobCount(killedCount);
		// The stage ends on kills, not spawns, so every spawn up to the total cap has to be
		// killed.
		if(killedCount >= _stageWaveData._maxSpawnCount)
			_stageScript.SetStageState(StartStage.StageState.GameFinished);
	}
	
	void BeginStage()
	{
		_stageBegun = true;
		_stage = _stageScript.stage;
		_stageWaveData = _sceneWaveData.getStageWaveData(_stage);
		if(_stageWaveData == null)
		{
			Debug.Log("no wave data for stage " + _stage);
			return;
		}
		
		// Spawn points are gathered once per stage; objects tagged SpawnPoint later are not used.
		_spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
		_waveSpawnedCount = new int[_stageWaveData._waveDataArray.Length];
		foreach(RandWaveData randWave in _stageWaveData._randWaveDataArray)
		{
			randWave._curSpawnCount = 0;
			randWave._lastSpawnTime = 0;
		}
		
		if(_changeLabel)
		{
			_changeLabel.UpdateMaxMobCount(_stageWaveData._maxSpawnCount);
			_changeLabel.UpdateMobCount(0);
		}
	}
	
	/// <summary>
	/// All three must hold: StartStage allows spawning, the alive count is below
	/// _maxMobCountInTime, and StartStage's total spawned count is below _maxSpawnCount. Fixed
	/// waves are handled before random ones each frame, so they take the free slots first.
	/// </summary>
	bool CanSpawn()
	{
		return StartStage.CanSpawnMob() 
			&& StartStage.getCurSpawnedMobCount() < _stageWaveData._maxMobCountInTime 
			&& StartStage.getTotalSpawnedMobCount() < _stageWaveData._maxSpawnCount;
	}
	
	/// <summary>
	/// Returns false without spawning if the type has no prefab or there are no spawn points. The
	/// int Random.Range keeps the index below Length. Stage upgrades are applied before the mob is
	/// marked Spawning, queued for next frame's switch, and handed to StartStage.
	/// </summary>
	bool SpawnMob(WaveSpawnType type)
	{
		GameObject prefab = _sceneWaveData.getGameObjectOfType(type);
		if(prefab == null || _spawnPoints.Length == 0)
			return false;
		
		Transform point = _spawnPoints[Random.Range(0, _spawnPoints.Length)].transform;
		GameObject mob = Spawner.Spawn(prefab, point.position, point.rotation);
		Mob01 mobScript = mob.GetComponent<Mob01>();
		mobScript.stageUpgradeAttr(_stage, _stageWaveData._mobUpgradeData);
		mobScript.SetState(Mob01.State.Spawning);
		_spawningMobs.Add(mobScript);
		StartStage.AddMob(mob);
		return true;
	}
}
