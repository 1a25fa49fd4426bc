/*
 * Keeps a parallax backdrop of randomly chosen cloud and star sprites filled in around the camera.
 * Start builds a fixed set of layer objects, each carrying a BackgroundElement with its own depth
 * factor. Every frame, Update drops destroyed sprites from the two lists and spawns new ones until
 * each list is back at its target count. It then refreshes the inner spawn radius from the
 * camera's current reach. Each new sprite is loaded from Resources, placed on a ring around the
 * camera, parented to a random layer and given a sorting order tied to that layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public Transform backgroundContainer;

    List<BackgroundElement> layers;
    public int numberOfClouds = 20;
    public int numberOfStars = 120;
    public int numberOfLayers = 5;

    List<GameObject> allClouds;
    List<GameObject> allStars;

    float innerSpawnRadius;

    void Awake()
    {
        allClouds = new List<GameObject>();
        allStars = new List<GameObject>();
    }
    // Start is called before the first frame update
    void Start()
    {
        CreateLayers();
    }

    // Update is called once per frame
    void Update()
    {
        LevelManager.RemoveNulls(allClouds);
        LevelManager.RemoveNulls(allStars);

        FillBackground();
        // The radius is refreshed after FillBackground runs, so sprites spawned this frame use
        // last frame's value. On the very first Update it is still 0, so those sprites can land
        // anywhere from the camera centre out to furthestDistance.
        innerSpawnRadius = CameraMovement.furthestDistance * 0.85f;
    }

    void FillBackground()
    {
        // Each SpawnCloud or SpawnStar call adds exactly one entry, so these loops refill the list
        // to its target in a single frame.
        while(allClouds.Count < numberOfClouds)
        {
            SpawnCloud();
        }
        while (allStars.Count < numberOfStars)
        {
            SpawnStar();
        }
    }

    void CreateLayers()
    {
        layers = new List<BackgroundElement>();
        for(int i=0; i< numberOfLayers; i++)
        {
            GameObject newLayer = new GameObject("Background Layer " + i);
            newLayer.transform.SetParent(backgroundContainer);
            newLayer.transform.position = Vector3.zero;
            BackgroundElement be = newLayer.AddComponent<BackgroundElement>();
            // The depth factor is i / numberOfLayers. With 5 layers the factors are 0, 0.2, 0.4,
            // 0.6 and 0.8, so layer 0 stays fixed in world space and higher layers follow the
            // camera more closely.
            be.zPos = (float)i/ numberOfLayers;
            layers.Add(be);
        }
    }

    void SpawnCloud()
    {
        string[] allClouds = new string[] { "Cloud01", "Cloud02", "Cloud03", "Cloud04", "Cloud05", "Cloud06", "Cloud07", "Cloud08", "Cloud09", "Cloud10", "Cloud11", "Cloud12", "Cloud13", "Cloud14" };
        int randomCloud = Random.Range(0, allClouds.Length);
        GameObject newObj = SpawnObject(allClouds[randomCloud]);
        this.allClouds.Add(newObj);
    }

    void SpawnStar()
    {
        string[] allStars = new string[] { "Star01", "Star02", "Star03", "Star04", "Star05", "Star06", "Star07", "Star08", "Star09", "Star10" };
        int randomStar = Random.Range(0, allStars.Length);
        GameObject newObj = SpawnObject(allStars[randomStar]);
        this.allStars.Add(newObj);
    }

    GameObject SpawnObject(string spawnName)
    {
        GameObject newObj = Instantiate((GameObject)Resources.Load("Background/" + spawnName));
        // The spawn point is at a random distance between innerSpawnRadius and furthestDistance
        // from the camera's x-y position, with z set to 0.
        newObj.transform.position = LevelManager.GetRandomPointOnRing(Camera.main.transform.position,innerSpawnRadius,CameraMovement.furthestDistance);
        SpriteRenderer sr = newObj.GetComponent<SpriteRenderer>();

        int layer = Random.Range(0, numberOfLayers);
        // Higher layer indices get more negative orders and are drawn further behind. For example,
        // layer 2 with a random offset of 4 gives -(6 * 100) - 10 = -610. Because the offset runs
        // 0 to 9, the order ranges of neighbouring layers overlap.
        sr.sortingOrder = -Mathf.RoundToInt((layer + Random.Range(0,10)) * 100f) - 10;
        newObj.transform.SetParent(layers[layer].transform);
        sr.flipX = Random.value > 0.5f;
        sr.flipY = Random.value > 0.5f;
        return newObj;
    }
}
