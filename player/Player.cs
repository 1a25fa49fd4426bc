// The start: stands in for the Unity player. It holds the game's two scenes and its prefabs, built
// in code because Unity's scene and prefab assets are not part of this source (art is blank),
// loads the intro, runs frames on typed lines `frames vertical horizontal` and prints a status
// line with what the screen would show.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;

public static class Player
{
    const int Deadly = 8;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        SceneManager.LoadScene("Intro");
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 3 || !int.TryParse(words[0], out int frames) || !float.TryParse(words[1], out float vertical) || !float.TryParse(words[2], out float horizontal))
            {
                Console.WriteLine("usage: frames vertical horizontal, e.g. 50 1 0 (vertical 1 speeds up, horizontal -1 turns left, 1 right)");
                continue;
            }
            Run(frames, vertical, horizontal);
            Console.WriteLine(Status());
        }
    }

    // Runs that many frames with the input axes held as given.
    public static void Run(int frames, float vertical, float horizontal)
    {
        Input.axes["Vertical"] = vertical;
        Input.axes["Horizontal"] = horizontal;
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Step();
        }
    }

    // The project's layers, its prefabs (what Resources.Load asks for) and its scenes.
    public static void Register()
    {
        LayerMask.layers[Deadly] = "Deadly";
        Physics2D.IgnoreLayerCollision(Deadly, Deadly);
        GameObject bullet = Body("LaserBullet", 0.3f);
        bullet.layer = Deadly;
        bullet.AddComponent<Bullet>().speed = 30f;
        AddPrefab("LaserBullet", bullet);
        for (int i = 1; i <= 14; i++)
        {
            AddPrefab($"Background/Cloud{i:00}", Sprite("Cloud"));
        }
        for (int i = 1; i <= 10; i++)
        {
            AddPrefab($"Background/Star{i:00}", Sprite("Star"));
        }
        foreach (string debris in new[] { "Debris_Bota", "Debris_Trubka", "Debris_Trubka2", "Debris_Deska", "Debris_Meteor", "Debris_Ruzovej_Kamen", "Debris_Sutr1", "Debris_Sutr2", "Debris_Sutr3", "Debris_Sutr4", "Debris_Sutr5", "Debris_Sutr6" })
        {
            AddPrefab(debris, Sticky(debris, 1f));
        }
        GameObject neon = Sticky("Neon_Cannon", 1.5f);
        neon.AddComponent<Cannon>().laserColor = new Color(0.3f, 1f, 0.3f);
        neon.AddComponent<Animator>();
        AddPrefab("Neon_Cannon", neon);
        GameObject blue = Sticky("Blue_Cannon", 1.5f);
        blue.AddComponent<TripleCannon>().laserColor = new Color(0.2f, 0.4f, 1f);
        blue.AddComponent<Animator>();
        AddPrefab("Blue_Cannon", blue);
        GameObject drill = Sticky("Drill", 1f);
        drill.AddComponent<Drill>();
        GameObject point = Child(drill, "Point", 1.5f);
        point.layer = Deadly;
        point.AddComponent<Collider2D>().radius = 0.5f;
        AddPrefab("Drill", drill);
        GameObject engine = Sticky("Engine", 1f);
        engine.AddComponent<Engine>();
        engine.AddComponent<Animator>();
        AddPrefab("Engine", engine);
        SceneManager.scenes["Intro"] = Intro;
        SceneManager.scenes["SpaceScene"] = Space;
    }

    static void Intro()
    {
        GameObject video = new GameObject("Intro Video");
        video.AddComponent<VideoPlayer>().clipLength = 3f;
        video.AddComponent<EndIntro>();
    }

    static void Space()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 13f;
        CameraMovement cameraMovement = camera.AddComponent<CameraMovement>();
        GameObject fish = Sticky("Fish", 1f);
        fish.AddComponent<FishMovement>().rotationSpeed = 150f;
        fish.AddComponent<FishStickyAccumulation>();
        fish.AddComponent<Animator>();
        fish.AddComponent<FishBossPointer>().pointer = Child(fish, "Boss Pointer", 2f).transform;
        cameraMovement.objectToFollow = fish;
        new GameObject("Bullets");
        GameObject background = new GameObject("Background");
        background.AddComponent<BackgroundManager>().backgroundContainer = background.transform;
        LevelManager lm = new GameObject("Level Manager").AddComponent<LevelManager>();
        lm.fish = fish;
        lm.levelContainer = new GameObject("Level").transform;
        lm.firstBoss = AddBoss(0);
        lm.secondBoss = AddBoss(1);
        lm.finalBoss = AddBoss(2);
        lm.youDiedScreen = new GameObject("You Died");
        lm.youDiedScreen.SetActive(false);
        lm.firstBossItem = Item("First Boss Item");
        lm.secondBossItem = Item("Second Boss Item");
        lm.finalBossItem = Item("Final Boss Item");
        new GameObject("Win Text").AddComponent<WinText>().fish = fish;
    }

    static Boss AddBoss(int order)
    {
        GameObject go = new GameObject("Boss " + order);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Collider2D>().radius = 2f;
        Boss boss = go.AddComponent<Boss>();
        boss.orderOfBoss = order;
        GameObject bar = Child(go, "Health Bar", 3f);
        bar.AddComponent<HealthBar>().boss = boss;
        Child(bar, "Health", 0f).AddComponent<SpriteRenderer>();
        return boss;
    }

    static Image Item(string name)
    {
        Image item = new GameObject(name).AddComponent<Image>();
        item.color = new Color(1f, 1f, 1f, 0.3f);
        return item;
    }

    static GameObject Child(GameObject parent, string name, float y)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = parent.transform.position + new Vector3(0f, y);
        return child;
    }

    static GameObject Sprite(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Body(string name, float radius)
    {
        GameObject go = Sprite(name);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>().radius = radius;
        return go;
    }

    static GameObject Sticky(string name, float radius)
    {
        GameObject go = Body(name, radius);
        go.AddComponent<StickyObject>().kidsContainer = Child(go, "Kids", 0f).transform;
        return go;
    }

    static void AddPrefab(string path, GameObject prefab)
    {
        prefab.AddComponent<InvisibilityChecker>();
        Resources.Add(path, prefab);
    }

    public static string Status()
    {
        string status = $"{SceneManager.GetActiveScene().name} t={Time.time:0.00}";
        LevelManager lm = Object.FindObjectOfType<LevelManager>();
        if (lm == null)
        {
            return status + " | the intro video plays";
        }
        FishStickyAccumulation fish = Object.FindObjectOfType<FishStickyAccumulation>();
        if (fish != null)
        {
            FishMovement fm = fish.GetComponent<FishMovement>();
            Vector3 p = fish.transform.position;
            status += $" | fish ({p.x:0.0}, {p.y:0.0}) heading {fish.transform.eulerAngles.z:0} | pieces {fish.childrenCount}, engines {fm.allEngines?.FindAll(e => e != null).Count ?? 0}";
            Transform pointer = fish.GetComponent<FishBossPointer>().pointer;
            status += pointer.gameObject.activeSelf ? $" | pointer {pointer.eulerAngles.z:0}" : " | pointer hidden";
        }
        else
        {
            status += " | fish destroyed";
        }
        status += $" | camera {Camera.main.orthographicSize:0.0}, range {CameraMovement.furthestDistance:0}";
        status += $" | level {(lm.levelContainer != null ? lm.levelContainer.childCount : 0)}, bullets {GameObject.Find("Bullets").transform.childCount} | bosses";
        foreach (Boss boss in new[] { lm.firstBoss, lm.secondBoss, lm.finalBoss })
        {
            status += boss != null ? $" {boss.hitpoints:0}/{boss.maxHitpoints:0}{(boss == lm.activeBoss ? "*" : "")}" : " down";
        }
        status += " | items";
        foreach (Image item in new[] { lm.firstBossItem, lm.secondBossItem, lm.finalBossItem })
        {
            status += item.color.a == 1f ? " lit" : " dim";
        }
        return status + (lm.youDiedScreen.activeSelf ? " | YOU DIED" : "") + (lm.gameFinished ? " | YOU WIN" : "");
    }
}
