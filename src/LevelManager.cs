/*
 * Runs the level loop. Each frame it starts the death sequence if the fish is gone and prunes
 * destroyed debris, cannons, drills and engines from its lists. It then spawns from Resources
 * until each list reaches its configured count, placing new objects on a ring near the edge of the
 * camera's reach. Bosses report deaths through BossDied, which lights a UI item, updates spawning,
 * moves activeBoss to a surviving boss and ends the game once all three are down. Its static ring
 * helpers are also used by BackgroundManager and Boss.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public GameObject fish;

    public int numberOfDebris = 40;
    public int numberOfCannons = 5;
    public int numberOfDrills = 5;
    public int numberOfEngines = 5;
    List<GameObject> allDebris;
    List<GameObject> allCannons;
    List<GameObject> allDrills;
    List<GameObject> allEngines;

    public Transform levelContainer;

    bool firstBossDefeated;
    bool secondBossDefeated;
    bool finalBossDefeated;

    public Boss firstBoss;
    public Boss secondBoss;
    public Boss finalBoss;

    public Boss activeBoss { get; private set; }

    public bool gameFinished { get; private set; }

    public GameObject youDiedScreen;

    public Image firstBossItem;
    public Image secondBossItem;
    public Image finalBossItem;
    void Awake()
    {
        allDebris = new List<GameObject>();
        allCannons = new List<GameObject>();
        allDrills = new List<GameObject>();
        allEngines = new List<GameObject>();

        // The first boss starts as the pointer target; BossDied moves activeBoss on from there.
        activeBoss = firstBoss;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void FishDied()
    {
        // Update calls this on every frame while the fish is missing, until the scene reload 3
        // seconds later.
        Invoke("RestartLevel",3f);
        youDiedScreen.SetActive(true);
        // Places the death screen at the camera's x-y position with z 0, so it appears where the
        // player is looking.
        youDiedScreen.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);
    }

    void RestartLevel()
    {
        SceneManager.LoadScene("SpaceScene");
    }

    public static Vector3 GetRandomPointOnRing(Vector3 center, float innerRadius, float outerRadius)
    {
        Vector3 center3D = new Vector3(center.x,center.y,0f);
        // The direction comes from a random point in a square, then normalised. If both components
        // are 0, Unity's normalized returns a zero vector and the result is the centre itself.
        Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f,1f), 0f);
        dir = dir.normalized;
        // The distance is uniform between the radii. Example: BackgroundManager passes 68 and 80
        // at the default reach of 80.
        float dist = Random.Range(innerRadius,outerRadius);
        return center3D + dir * dist;
    }

    public static Vector3 GetRandomPointOnScreen()
    {
        // At the default reach of 80, spawns land 60–80 units from the camera.
        return GetRandomPointOnRing(Camera.main.transform.position, CameraMovement.furthestDistance * 0.75f,CameraMovement.furthestDistance);
    }

    void SpawnDebris()
    {
        string[] allDebris = new string[] { "Debris_Bota", "Debris_Trubka", "Debris_Trubka2", "Debris_Deska", "Debris_Meteor", "Debris_Ruzovej_Kamen", "Debris_Sutr1", "Debris_Sutr2", "Debris_Sutr3", "Debris_Sutr4", "Debris_Sutr5", "Debris_Sutr6" };
        int randomDebris = Random.Range(0, allDebris.Length);
        GameObject newObj = SpawnObject(allDebris[randomDebris]);
        this.allDebris.Add(newObj);
    }

    void SpawnCannon()
    {
        List<string> spawnables = new List<string> { "Neon_Cannon" };

        // The blue cannon enters the pool only after the second boss falls; from then on each
        // spawn picks either type with equal chance.
        if(secondBossDefeated)
        {
            spawnables.Add("Blue_Cannon");
        }

        int randomCannon = Random.Range(0, spawnables.Count);
        GameObject newObj = SpawnObject(spawnables[randomCannon]);
        allCannons.Add(newObj);
    }

    void SpawnDrill()
    {
        GameObject newObj = SpawnObject("Drill");
        allDrills.Add(newObj);
    }

    void SpawnEngine()
    {
        GameObject newObj = SpawnObject("Engine");
        allEngines.Add(newObj);
    }

    GameObject SpawnObject(string spawnName)
    {
        // The name is loaded from the Resources root, and the object is parented to levelContainer
        // so GameFinished can remove everything at once.
        GameObject newObj = Instantiate((GameObject)Resources.Load(spawnName));
        newObj.transform.SetParent(levelContainer);
        newObj.transform.position = GetRandomPointOnScreen();

        return newObj;
    }
    // Update is called once per frame
    void Update()
    {
        if(fish == null)
        {
            FishDied();
        }

        RemoveNulls(allDebris);
        RemoveNulls(allCannons);
        RemoveNulls(allDrills);
        RemoveNulls(allEngines);

        // Targets can change at runtime. Beating the first boss raises the cannon count by 3, and
        // GameFinished sets every count to 0, which stops all spawning.
        while (allDebris.Count < numberOfDebris)
        {
            SpawnDebris();
        }
        while (allCannons.Count < numberOfCannons)
        {
            SpawnCannon();
        }
        while (allDrills.Count < numberOfDrills)
        {
            SpawnDrill();
        }
        while (allEngines.Count < numberOfEngines)
        {
            SpawnEngine();
        }
    }

    public static void RemoveNulls(List<GameObject> list)
    {
        if (list != null)
        {
            // The loop walks backward so RemoveAt does not shift an unvisited element into the
            // current index. Unity's == null is also true for destroyed objects, so those are
            // pruned too.
            for (int i = list.Count - 1; i > -1; i--)
            {
                if (list[i] == null)
                {
                    list.RemoveAt(i);
                }
            }
        }
    }

    public void BossDied(int bossNumber)
    {
        switch (bossNumber)
        {
            // The case numbers match Boss.orderOfBoss: 0 first, 1 second, 2 final.
            case 0:
                firstBossDefeated = true;
                numberOfCannons += 3;
                firstBossItem.color = new Color(1f,1f,1f, 1f);
                // A destroyed boss compares equal to null, so the pointer moves to a boss still
                // alive. For example, if the second boss is already dead, the final boss is
                // chosen. If none survive, activeBoss is left as it was.
                if (secondBoss != null)
                {
                    activeBoss = secondBoss;
                }
                else if(finalBoss != null)
                {
                    activeBoss = finalBoss;
                }
                break;
            case 1:
                secondBossDefeated = true;
                secondBossItem.color = new Color(1f, 1f, 1f, 1f);
                if (firstBoss != null)
                {
                    activeBoss = firstBoss;
                }
                else if (finalBoss != null)
                {
                    activeBoss = finalBoss;
                }
                break;
            case 2:
                finalBossDefeated = true;
                finalBossItem.color = new Color(1f, 1f, 1f, 1f);
                if (firstBoss != null)
                {
                    activeBoss = firstBoss;
                }
                else if (secondBoss != null)
                {
                    activeBoss = secondBoss;
                }
                break;
        }

        // The game ends only when all three flags are set, in whatever order the bosses fell.
        if(firstBossDefeated && secondBossDefeated && finalBossDefeated)
        {
            GameFinished();
        }
    }

    void GameFinished()
    {
        gameFinished = true;
        // Clearing the target stops the camera from following, so it stays where it was.
        FindObjectOfType<CameraMovement>().objectToFollow = null;
        numberOfCannons = 0;
        numberOfDebris = 0;
        numberOfDrills = 0;
        numberOfEngines = 0;

        // Destroying the container removes every spawned object parented to it. Their list entries
        // then read as null and are pruned on the next Update.
        Destroy(levelContainer.gameObject);
    }
}
