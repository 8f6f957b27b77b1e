/*
 * Keeps one static instance that holds, for each break-effect name, a prefab loaded from Resources
 * under Breaks/ and a queue of inactive prebuilt copies parked at a far storage position. Awake
 * builds the queues from itemData and replaces the copies' self-destroying components with
 * return-to-pool ones. borrow takes a copy from the queue, or instantiates a new unpooled one when
 * the queue is empty. returnToPool resets a copy and puts it back into the queue that matches its
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropBreakPool : MonoBehaviour
{

    string poolsPath = "Breaks/";
    /// <summary>
    /// Static so that the static borrow and returnToPool can park objects at the same spot.
    /// </summary>
    private static Vector3 storagePosition = new Vector3(-9999, -9999, -9999);
    Dictionary<string, GameObject> prefabList;
    Dictionary<string, Queue<GameObject>> pools;
    /// <summary>
    /// Set by Awake, so the most recently awakened pool serves every static call, and borrow
    /// returns null before any Awake has run.
    /// </summary>
    private static PropBreakPool instance;
    private GameObject poolParent;
    public void Awake()
    {
        poolParent = new GameObject("BreakPool");
        poolParent.transform.position = storagePosition;

        instance = this;
        pools = new Dictionary<string, Queue<GameObject>>();
        prefabList = new Dictionary<string, GameObject>();

        foreach (KeyValuePair<string, int> item in itemData)
        {
            addItem(item);
        }
    }
    private void addItem(KeyValuePair<string, int> item)
    {
        GameObject prefab = LoadPrefab(item.Key);
        // A count of 0 gives an empty queue, but the prefab is still registered, so borrow falls
        // back to instantiating new copies, as it does for the breakGlass entries.
        pools.Add(item.Key, new Queue<GameObject>(item.Value));
        for (int i = 0; i < item.Value; i++)
        {
            GameObject GO = InstantiateElement(prefab);
            GO.transform.parent = poolParent.transform;
            GO.transform.position = storagePosition;
            // addPoolComponents reads DestroyThisTimed to choose the return component, so it runs
            // before the destroy components are removed.
            addPoolComponents(GO);
            removeDestroyComponents(GO);
            GO.SetActive(false);
            pools[item.Key].Enqueue(GO);
        }
    }
    private void removeDestroyComponents(GameObject _pooled)
    {
        // GetComponentInChildren finds only the first match of each type in the object or its
        // children, so only one of each is removed.
        DestroyOnPrepareScene prepareSceneDestroy = _pooled.GetComponentInChildren<DestroyOnPrepareScene>();
        DestroyOnBecameHidden hiddenDestroy = _pooled.GetComponentInChildren<DestroyOnBecameHidden>();
        DestroyThisTimed timedDestroy = _pooled.GetComponentInChildren<DestroyThisTimed>();
        if (prepareSceneDestroy != null) { Destroy(prepareSceneDestroy); }
        if (hiddenDestroy != null) { Destroy(hiddenDestroy); }
        if (timedDestroy != null) { Destroy(timedDestroy); }
    }

    private void addPoolComponents(GameObject _pooled)
    {
        // Checks only the root object: a timed copy gets a timed return, and any other copy
        // returns when it is hidden or when a scene is prepared.
        DestroyThisTimed timedDestroy = _pooled.GetComponent<DestroyThisTimed>();
        if (timedDestroy == null)
        {
            _pooled.AddComponent<ReturnToPoolOnBecameHidden>();
            _pooled.AddComponent<ReturnToPoolOnPrepareScene>();
        }
        else
        {
            _pooled.AddComponent<ReturnToPoolTimed>();
        }
    }
    /// <summary>
    /// Maps each prefab name under Breaks/ to the number of copies prebuilt at Awake.
    /// </summary>
    Dictionary<string, int> itemData = new Dictionary<string, int>()
    {
        {"breakCabin0", 30},
        {"breakCabin1", 30},
        {"breakCabin2", 30},
        {"breakServer0", 20},
        {"breakServer1", 20},
        {"breakServer2", 20},
        {"breakTable0", 20},
        {"breakTable1", 20},
        {"breakTable2", 20},
        {"breakWall0", 20},
        {"breakWall1", 20},
        {"breakWall2", 20},
        {"breakDarkWood0", 20},
        {"breakDarkWood1", 20},
        {"breakDarkWood2", 20},
        {"breakPlant0", 30},
        {"breakPlant1", 30},
        {"breakPlant2", 30},
        {"breakSofa0", 10},
        {"breakSofa1", 10},
        {"breakSofa2", 10},
        {"breakSofaBlack0", 10},
        {"breakSofaBlack1", 10},
        {"breakSofaBlack2", 10},
        {"breakCoin", 200},
        {"breakGlass0", 0},
        {"breakGlass1", 0},
        {"breakGlass2", 0}
    };

    /// <summary>
    /// Loads one resource name but registers the prefab under a different key.
    /// </summary>
    private GameObject LoadPrefabAs(string prefabname, string name)
    {
        GameObject prefab = (GameObject)Resources.Load(poolsPath + prefabname);
        // Dictionary.Add throws if the key is already registered.
        prefabList.Add(name, prefab);
        return prefab;
    }
    private GameObject LoadPrefab(string name)
    {
        GameObject prefab = (GameObject)Resources.Load(poolsPath + name);
        prefabList.Add(name, prefab);
        return prefab;
    }
    private GameObject InstantiateElement(GameObject prefab)
    {
        GameObject GO = (GameObject)GameObject.Instantiate(prefab, storagePosition, Quaternion.identity);
        // Instantiate appends a clone suffix to the name, and resetting it to the prefab's name,
        // which matches its resource file and pool key, lets returnToPool find the right queue.
        GO.name = prefab.name;
        return GO;
    }
    public static GameObject borrow(string name, Vector3 position, Quaternion rotation)
    {
        if (instance == null)
            return null;
        // Only a pooled name with a waiting copy is reused, and that copy is moved, rotated and
        // activated in place.
        if (instance.pools.ContainsKey(name) && instance.pools[name].Count > 0)
        {
            GameObject go = instance.pools[name].Dequeue();
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            return go;
        }
        if (instance.prefabList.ContainsKey(name))
        {
            // Fallback copies come straight from the prefab, without the name reset or pool
            // components that addItem applies.
            return (GameObject)GameObject.Instantiate(instance.prefabList[name], position, rotation);
        }
        return null;
    }

    public static void returnToPool(GameObject _object)
    {
        // Removes one EventWhenDestroyed found on the object or its children before parking it.
        EventWhenDestroyed e = _object.GetComponentInChildren<EventWhenDestroyed>();
        if (e != null) { Destroy(e); }
        // Clears leftover motion so the next borrower starts still; this needs a Rigidbody on the
        // root object.
        _object.rigidbody.velocity = Vector3.zero;
        _object.rigidbody.angularVelocity = Vector3.zero;
        _object.transform.position = storagePosition;
        _object.SetActive(false);
        // The queue is looked up by the object's name, which must therefore equal a pool key, as
        // InstantiateElement ensures.
        instance.pools[_object.name].Enqueue(_object);
    }
}
