/*
 * Keeps one shared, static table of spawn points keyed by object name, each holding a bool flag
 * that starts false. Awake fills it from every object tagged SpawnPoint, and other code reads or
 * changes a flag by name through SetPoint and GetPoint.
 */
using UnityEngine;
using System.Collections;

public class SpawnCtrl : MonoBehaviour 
{
	public class MobStruct
	{
		public GameObject prefab;
		public float queueTime;
		
		public MobStruct(GameObject g, float t)
		{
			prefab = g;
			queueTime = t;
		}
	}
    public static int spawnPointCount = 0;
    public static Hashtable spawnPointStatus;

    void Awake()
    {
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
        spawnPointCount = spawnPoints.Length;

        spawnPointStatus = new Hashtable(spawnPointCount);
        if(spawnPoints.Length > 0)
        {
            for(int i = 0; i < spawnPointCount; i++)
            {
                // Points that share a name collapse into one key, so the table can hold fewer
                // entries than spawnPointCount.
                spawnPointStatus[spawnPoints[i].name] = false;
            }
        }
        else
            Debug.Log("No spawnPoints!");
    }

	void Start () 
	{
	}

	void Update () 
	{
	}


    public static void SetPoint(string keyName, bool keyValue)
    {
        if(spawnPointStatus.ContainsKey(keyName))
        {
            spawnPointStatus[keyName] = keyValue;
            Debug.Log("okok name: " + keyName + " value: " + keyValue );
        }
        else
            Debug.Log("no such name: " + keyName + " value: " + keyValue );
    }

    public static bool GetPoint(string keyName)
    {
        if(spawnPointStatus.ContainsKey(keyName))
        {
            return (bool)spawnPointStatus[keyName];
        }
        // Names not in the table report true.
        return true;
    }

	public static int GetRandomPoint()
	{
		return -1;
	}
}
