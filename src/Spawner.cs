/*
 * Spawns random prefabs from _objectsToSpawn at points from the spawn strategy, parenting them
 * under a SpawnedObjects GameObject whose child count caps how many are alive at once. TimeBased
 * mode keeps going without end. InstancedBase mode uses up per-prefab counts and stops once every
 * prefab is removed. Each step is a coroutine that spawns one object. It waits 1/_spawnRate
 * seconds, then waits until there is room and _doSpawn is true, then starts the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    //list that contains objects that are possible to spawn
    [SerializeField] private List<GameObject> _objectsToSpawn = new List<GameObject>();
    
    enum SpawnType
    {
        TimeBased,
        InstancedBase
    }

    [SerializeField] private SpawnType _spawnType;
    private GameObject _objectsParent;

    //spawn rate
    [SerializeField] private float _spawnRate = 1;

    //max number of enemies that can be spawned 
    [SerializeField] private int _maxEnemies = 4;

    //dosnt spawn if is false
    [SerializeField] private bool _doSpawn = true;

    #region Spawn strategies

    public enum ESpawnStrategies
    {
        OutsideOfCamera,
        A,
        B,
    }
    private SpawnStrategy _spawnStrategy = new SpawnStrategy_OutsideOfCam();
    #endregion

    #region Para Despliegue de minijuego de serencarebyo
    /// <summary>
    /// Parallel to _objectsToSpawn: entry i limits how many more of prefab i may spawn in
    /// InstancedBase mode.
    /// </summary>
    [Header("Instanced Based Specific Settings")][SerializeField] private List<int> _countsOfObjectsToSpawn = new List<int>();

    private IEnumerator SpawnRandomSpawn()
    {
        // Integer Range excludes the upper bound, so every list index can be chosen.
        int index = Random.Range(0, _objectsToSpawn.Count);
        GameObject obj = Instantiate(_objectsToSpawn[index],
            _spawnStrategy.GetSpawnPoint(), Quaternion.identity);
        obj.transform.parent = _objectsParent.transform;
        // _spawnRate is spawns per second, so a rate of 2 waits 0.5 seconds of scaled time.
        yield return new WaitForSeconds(1/_spawnRate);
        // The count is checked before the next spawn, so no more than _maxEnemies are alive at once.
        yield return new WaitUntil(() => _objectsParent.transform.childCount < _maxEnemies && _doSpawn);
        // Each step starts a new coroutine instead of looping, so the chain runs until the
        // GameObject is deactivated or destroyed.
        StartCoroutine(SpawnRandomSpawn());
    }

    private IEnumerator SpawnRandomSpawnInstancedLimit() {
        int index = Random.Range(0, _objectsToSpawn.Count);
        // The prefab is taken before any removal, so the pick that drives a count below zero still
        // spawns: a count of 2 gives three spawns, and the third removes the prefab from both
        // lists.
        GameObject obj = _objectsToSpawn[index];
        _countsOfObjectsToSpawn[index] --;

        if (_countsOfObjectsToSpawn[index] < 0) {
            _countsOfObjectsToSpawn.RemoveAt(index);
            _objectsToSpawn.RemoveAt(index);
        }
        
        obj = Instantiate(obj,
            _spawnStrategy.GetSpawnPoint(), Quaternion.identity);
        obj.transform.parent = _objectsParent.transform;
        yield return new WaitForSeconds(1/_spawnRate);
        yield return new WaitUntil(() => _objectsParent.transform.childCount < _maxEnemies && _doSpawn);

        // The chain ends once every count has gone below zero and its entries are removed.
        if (_countsOfObjectsToSpawn.Count != 0) {
            StartCoroutine(SpawnRandomSpawnInstancedLimit());
        }
    }
    #endregion
    
    private void Start()
    {
        // Spawned objects become its children, and destroying one lowers the child count that the
        // WaitUntil tests.
        _objectsParent = new GameObject();
        _objectsParent.name = "SpawnedObjects";
        switch (_spawnType)
        {
            case SpawnType.TimeBased:
                StartCoroutine(SpawnRandomSpawn());
                break;
            case SpawnType.InstancedBase:
                StartCoroutine(SpawnRandomSpawnInstancedLimit());
                break;
        }

    }

    void Update()
    {
        
    }
}
