/*
 * Plays the game's SpaceScene frame by frame and checks each gameplay job by what it produces:
 * positions, parents, counts, animator values and scene changes. The constructor loads the scene
 * fresh for every test. The helpers spawn prefabs from Resources near the fish, advance frames
 * with given input axes, and gather components from a container's direct children. Spawned or
 * moved objects only react after a Run, so each one that should cause a contact is followed by at
 * least one frame before anything is asserted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, through the player's own scenes and prefabs, then the rules
// the jobs rest on.
public class JobTests
{
    readonly LevelManager lm;
    readonly GameObject fish;

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. The single frame
    /// lets the scene's objects start before any test reads or spawns them.
    /// </summary>
    public JobTests()
    {
        Player.Register();
        SceneManager.LoadScene("SpaceScene");
        lm = Object.FindObjectOfType<LevelManager>();
        fish = lm.fish;
        Run(1);
    }

    /// <summary>
    /// vertical and horizontal are the two input axes, held for every one of the frames; the
    /// defaults mean no input.
    /// </summary>
    static void Run(int frames, float vertical = 0f, float horizontal = 0f) => Player.Run(frames, vertical, horizontal);

    static GameObject Spawn(string prefab, Vector3 position)
    {
        GameObject go = Object.Instantiate((GameObject)Resources.Load(prefab));
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// A point the given distance along the fish's facing. Collect's 1.9 and 3.8 place two pieces
    /// end to end ahead of it.
    /// </summary>
    Vector3 Ahead(float distance) => fish.transform.position + fish.transform.up * distance;

    // A piece that touches the fish ahead, then one that touches only that piece.
    (GameObject, GameObject) Collect()
    {
        GameObject first = Spawn("Debris_Bota", Ahead(1.9f));
        Run(1);
        GameObject second = Spawn("Debris_Deska", Ahead(3.8f));
        Run(1);
        return (first, second);
    }

    /// <summary>
    /// Distance from the origin, which is the vector's length.
    /// </summary>
    static float Length(Vector3 v) => Vector3.Distance(v, Vector3.zero);

    /// <summary>
    /// Checks direction only: the signed angle about z between the two vectors must be within one
    /// degree, whatever their lengths.
    /// </summary>
    static void AssertAlong(Vector3 expected, Vector3 actual) => Assert.InRange(Vector3.SignedAngle(expected, actual, Vector3.forward), -1f, 1f);

    // Five Deadly contacts at once cost a boss its 500 hit points.
    static void Kill(Boss boss)
    {
        for (int i = 0; i < 5; i++)
        {
            // Each meteor is placed on the boss and marked Deadly before the one frame in which
            // all five touch it.
            Spawn("Debris_Meteor", boss.transform.position).layer = LayerMask.NameToLayer("Deadly");
        }
        Run(1);
    }

    /// <summary>
    /// Looks only at direct children, not deeper ones, and skips children without a T.
    /// </summary>
    static List<T> Under<T>(Transform parent)
    {
        var found = new List<T>();
        for (int i = 0; i < parent.childCount; i++)
        {
            T c = parent.GetChild(i).GetComponent<T>();
            if (c != null)
            {
                found.Add(c);
            }
        }
        return found;
    }

    /// <summary>
    /// Polls the Bullets container once a frame for up to 300 frames and returns the first
    /// non-empty set of matches. An empty list means no match appeared in that time.
    /// </summary>
    static List<Bullet> Volley(Predicate<Bullet> match)
    {
        for (int i = 0; i < 300; i++)
        {
            List<Bullet> shots = Under<Bullet>(GameObject.Find("Bullets").transform).FindAll(match);
            if (shots.Count > 0)
            {
                return shots;
            }
            Run(1);
        }
        return new List<Bullet>();
    }

    [Fact]
    public void IntroVideoEndsInSpaceScene()
    {
        SceneManager.LoadScene("Intro");
        // The intro is still active after 140 frames, and the space scene is active by frame 160.
        Run(140);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Run(20);
        Assert.Equal("SpaceScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FishTurnsOnlyWhenMovingSpeedsAlongItsFacingAndCoasts()
    {
        // Horizontal input alone must leave the facing unchanged. Then 50 frames of forward input
        // must carry the fish 20 to 40 units along that facing.
        Vector3 up = fish.transform.up, start = fish.transform.position;
        Run(20, 0f, 1f);
        AssertAlong(up, fish.transform.up);
        Run(50, 1f);
        AssertAlong(up, fish.transform.position - start);
        Assert.InRange(Length(fish.transform.position - start), 20f, 40f);
        var animator = fish.GetComponent<Animator>();
        Assert.True(animator.GetFloat("FishSpeed") > 2f);
        Vector3 coastFrom = fish.transform.position;
        // With no input it coasts 4 to 8 units in 10 frames. Turning while moving forward then
        // swings it more than 10 degrees clockwise, which is a negative signed angle.
        Run(10);
        Assert.InRange(Length(fish.transform.position - coastFrom), 4f, 8f);
        Run(10, 1f, 1f);
        Assert.True(Vector3.SignedAngle(up, fish.transform.up, Vector3.forward) < -10f);
        Assert.Equal(1f, animator.GetFloat("FishTurn"));
    }

    [Fact]
    public void TouchedPiecesStickToWhatTheyTouchCountAndMoveWithTheFish()
    {
        (GameObject first, GameObject second) = Collect();
        // Three counts the fish itself plus the two pieces. Each piece hangs in the kids container
        // of what it touched, and the outer piece has lost its Rigidbody2D.
        Assert.Equal(3, fish.GetComponent<FishStickyAccumulation>().childrenCount);
        Assert.Same(fish.GetComponent<StickyObject>().kidsContainer, first.transform.parent);
        Assert.Same(first.GetComponent<StickyObject>().kidsContainer, second.transform.parent);
        Assert.Null(second.GetComponent<Rigidbody2D>());
        // The piece's offset from the fish, turned by however far the fish turned in 30 frames,
        // must still give the piece's place to within 0.01, so it rides as a rigid part.
        Vector3 up = fish.transform.up, offset = second.transform.position - fish.transform.position;
        Run(30, 1f, 1f);
        float turned = Vector3.SignedAngle(up, fish.transform.up, Vector3.forward);
        Vector3 expected = fish.transform.position + Quaternion.Euler(0f, 0f, turned) * offset;
        Assert.InRange(Vector3.Distance(expected, second.transform.position), 0f, 0.01f);
    }

    [Fact]
    public void AnEngineBendsAndSpeedsTheFishAndRunsOnForwardInputOnly()
    {
        GameObject engine = Spawn("Engine", Ahead(1.9f));
        Run(1);
        Assert.Contains(engine.GetComponent<Engine>(), fish.GetComponent<FishMovement>().allEngines);
        // One forward frame moves the fish along its facing plus half the engine's facing, by 0.04
        // times that sum's length. With the engine facing the same way, the sum has length 1.5 and
        // the step is 0.06.
        Vector3 start = fish.transform.position, path = fish.transform.up + engine.transform.up / 2f;
        Run(1, 1f);
        AssertAlong(path, fish.transform.position - start);
        Assert.Equal(0.04f * Length(path), Length(fish.transform.position - start), 4);
        var power = engine.GetComponent<Animator>();
        Assert.Equal(1f, power.GetFloat("EnginePower"));
        // Backward input drops EnginePower back to 0.
        Run(1, -1f);
        Assert.Equal(0f, power.GetFloat("EnginePower"));
    }

    [Fact]
    public void CameraFollowsTheFishAndZoomsOutAsItGrows()
    {
        for (int i = 0; i < 40; i++)
        {
            Spawn("Debris_Sutr1", fish.transform.position);
        }
        Run(1, 1f);
        // 41 is the fish plus the 40 pieces spawned on it in a single frame.
        Assert.Equal(41, fish.GetComponent<FishStickyAccumulation>().childrenCount);
        Assert.Equal(130f, CameraMovement.furthestDistance);
        Camera camera = Camera.main;
        // The camera sits over the fish at z -10. After ten more frames its orthographic size must
        // have grown by at least 0.5 without passing 25.
        Assert.Equal(new Vector3(fish.transform.position.x, fish.transform.position.y, -10f), camera.transform.position);
        float size = camera.orthographicSize;
        Run(10);
        Assert.InRange(camera.orthographicSize, size + 0.5f, 25f);
    }

    [Fact]
    public void FiveParallaxLayersHoldCloudsAndStarsThatAreRefilled()
    {
        List<BackgroundElement> layers = Under<BackgroundElement>(Object.FindObjectOfType<BackgroundManager>().backgroundContainer);
        // Layers are read in child order, and their zPos must run from 0 to 0.8 in steps of 0.2.
        Assert.Equal(new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f }, layers.ConvertAll(l => l.zPos));
        var stars = new List<GameObject>();
        int clouds = 0;
        foreach (BackgroundElement layer in layers)
        {
            foreach (SpriteRenderer sprite in Under<SpriteRenderer>(layer.transform))
            {
                clouds += sprite.gameObject.name.StartsWith("Cloud") ? 1 : 0;
                stars.AddRange(sprite.gameObject.name.StartsWith("Star") ? new[] { sprite.gameObject } : new GameObject[0]);
            }
        }
        Assert.Equal(20, clouds);
        Assert.Equal(120, stars.Count);
        // Clouds and stars are counted by name prefix, 20 and 120. After the stars are destroyed,
        // two frames must bring the layers back to 140 children in all.
        stars.ForEach(Object.Destroy);
        Run(2);
        int now = 0;
        layers.ForEach(l => now += l.transform.childCount);
        Assert.Equal(140, now);
    }

    [Fact]
    public void LevelKeepsItsObjectsInRangeAndReplacesWhatLeaves()
    {
        Transform level = lm.levelContainer;
        // 55 objects: 10 cannons or drills and 5 engines among them, each 60 to 80 units from the
        // origin, with 0.01 of slack at both ends.
        Assert.Equal(55, level.childCount);
        Assert.Equal(10, Under<Cannon>(level).Count + Under<Drill>(level).Count);
        Assert.Equal(5, Under<Engine>(level).Count);
        for (int i = 0; i < level.childCount; i++)
        {
            Assert.InRange(Length(level.GetChild(i).position), 59.99f, 80.01f);
        }
        GameObject gone = level.GetChild(0).gameObject;
        // An object moved 500 units out must be destroyed within two frames and replaced, keeping
        // the count at 55; a destroyed object compares equal to null.
        gone.transform.position += new Vector3(500f, 0f);
        Run(2);
        Assert.True(gone == null);
        Assert.Equal(55, level.childCount);
    }

    [Fact]
    public void CannonsFireTheirColourAheadOnATimerAndBulletsFlyUntilContact()
    {
        lm.numberOfCannons = 0;
        Under<Cannon>(lm.levelContainer).ForEach(c => Object.Destroy(c.gameObject));
        // The two tracked cannons are spawned at x = 30 and x = -30, and their bullets are picked
        // out by origin.
        Cannon cannon = Spawn("Neon_Cannon", new Vector3(30f, 0f)).GetComponent<Cannon>();
        Cannon triple = Spawn("Blue_Cannon", new Vector3(-30f, 0f)).GetComponent<Cannon>();
        // The first cannon fires no shot within 50 frames; Volley then waits for its first one.
        Run(50);
        Assert.Empty(Under<Bullet>(GameObject.Find("Bullets").transform).FindAll(b => b.origin == cannon));
        Bullet shot = Assert.Single(Volley(b => b.origin == cannon));
        // A fresh bullet sits 5 units along the cannon's up and carries its laser colour. On that
        // frame the cannon's Fire value is between 0.05 and 0.2.
        Vector3 muzzle = cannon.transform.position + cannon.transform.up * 5f;
        Assert.InRange(Vector3.Distance(muzzle, shot.transform.position), 0f, 0.001f);
        Assert.Equal(cannon.laserColor, shot.laserColor);
        Assert.InRange(cannon.GetComponent<Animator>().GetFloat("Fire"), 0.05f, 0.2f);
        // After 11 more frames the bullet is 6.5 to 6.7 units out along the same facing, about 0.6
        // a frame.
        Run(11);
        AssertAlong(cannon.transform.up, shot.transform.position - muzzle);
        Assert.InRange(Vector3.Distance(muzzle, shot.transform.position), 6.5f, 6.7f);
        // Debris placed 2 units ahead of the bullet must destroy both within three frames.
        GameObject debris = Spawn("Debris_Sutr2", shot.transform.position + cannon.transform.up * 2f);
        Run(3);
        Assert.True(shot == null && debris == null);
        var angles = new SortedSet<int>();
        // Angles are rounded to the nearest 5 degrees, so 29.6 becomes 30. The sorted set
        // collapses repeats, leaving the three spread directions.
        Volley(b => b.origin == triple).ForEach(b => angles.Add(5 * Mathf.RoundToInt(Vector3.SignedAngle(triple.transform.up, b.transform.up, Vector3.forward) / 5f)));
        Assert.Equal(new[] { -30, 0, 30 }, angles);
    }

    [Fact]
    public void DeadlyContactTakesThePieceWithWhatHangsFromItAndTheFishsDeathRestarts()
    {
        (GameObject piece, GameObject hanging) = Collect();
        // The meteor is 1.5 units to the side of the first piece, turned 90 degrees from the
        // fish's facing, so it reaches the piece while the fish survives.
        GameObject deadly = Spawn("Debris_Meteor", piece.transform.position + Quaternion.Euler(0f, 0f, 90f) * fish.transform.up * 1.5f);
        deadly.layer = LayerMask.NameToLayer("Deadly");
        Run(1);
        // The piece and the one hanging from it are gone, the meteor stays, and the fish's kids
        // container is empty.
        Assert.True(piece == null && hanging == null && deadly != null);
        Assert.Equal(0, fish.GetComponent<StickyObject>().kidsContainer.childCount);
        // Moving the meteor onto the fish kills it within two frames. The death screen then shows
        // at the camera's x and y with z 0, and 155 frames later a different LevelManager exists.
        deadly.transform.position = fish.transform.position;
        Run(2);
        Assert.True(fish == null && lm.youDiedScreen.activeSelf);
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal(new Vector3(camera.x, camera.y, 0f), lm.youDiedScreen.transform.position);
        Run(155);
        Assert.NotSame(lm, Object.FindObjectOfType<LevelManager>());
    }

    [Fact]
    public void BossesSitOnTheirRingsLoseHitPointsToDeadlyContactAndTheLastFiresAround()
    {
        // Boss i sits between 80(i+1) and 90(i+1) from the origin: 80 to 90, 160 to 180, and 240
        // to 270.
        Boss[] bosses = { lm.firstBoss, lm.secondBoss, lm.finalBoss };
        for (int i = 0; i < 3; i++)
        {
            Assert.InRange(Length(bosses[i].transform.position), 80f * (i + 1), 90f * (i + 1));
        }
        Boss boss = lm.firstBoss;
        // The first boss is moved to (0, 20) and a drill spawned 10 units below it. The drill is
        // then set facing up, 3.7 units under the boss.
        boss.transform.position = new Vector3(0f, 20f);
        GameObject drill = Spawn("Drill", boss.transform.position - new Vector3(0f, 10f));
        Run(1);
        drill.transform.up = Vector3.up;
        drill.transform.position = boss.transform.position - new Vector3(0f, 3.7f);
        Run(1);
        // The first contact frame costs 100 hit points and the next costs 1, leaving 399. The
        // health bar's first child is scaled to 399/500 = 0.798 on x.
        Assert.Equal(400f, boss.hitpoints);
        Run(1);
        Assert.Equal(399f, boss.hitpoints);
        Assert.Equal(399f / 500f, boss.GetComponentInChildren<HealthBar>().transform.GetChild(0).localScale.x);
        // Bullets within 3.01 of the final boss form its ring: eight of them, after more than five
        // seconds of play, each at a multiple of 45 degrees from the first.
        List<Bullet> ring = Volley(b => Vector3.Distance(lm.finalBoss.transform.position, b.transform.position) < 3.01f);
        Assert.Equal(8, ring.Count);
        Assert.True(Time.time > 5f);
        foreach (Bullet bullet in ring)
        {
            Assert.Equal(0, Mathf.RoundToInt(Vector3.SignedAngle(ring[0].transform.up, bullet.transform.up, Vector3.forward)) % 45);
        }
    }

    [Fact]
    public void FallenBossesLightTheirItemsAndAllThreeWinTheGame()
    {
        // The first boss's fall lights its item fully, hands activeBoss to the second boss and
        // sets numberOfCannons to 8. The game is not finished until the third falls.
        Kill(lm.firstBoss);
        Assert.Equal(1f, lm.firstBossItem.color.a);
        Assert.Same(lm.secondBoss, lm.activeBoss);
        Assert.Equal(8, lm.numberOfCannons);
        Kill(lm.secondBoss);
        Assert.False(lm.gameFinished);
        Kill(lm.finalBoss);
        // After 300 frames the level container and drills are gone, the camera follows nothing,
        // and the win text stands about 10 units right of the fish.
        Run(300);
        Assert.True(lm.gameFinished && lm.levelContainer == null);
        Assert.Null(Object.FindObjectOfType<Drill>());
        Assert.Null(Camera.main.GetComponent<CameraMovement>().objectToFollow);
        Vector3 win = Object.FindObjectOfType<WinText>().transform.position;
        Assert.InRange(Vector3.Distance(fish.transform.position + new Vector3(10f, 0f), win), 0f, 0.5f);
    }

    [Fact]
    public void PointerTurnsTowardTheActiveBossAndHidesWhenNoneIsLeft()
    {
        // The pointer faces the first boss from the start and the second once the first falls. It
        // is hidden after all three fall.
        Transform pointer = fish.GetComponent<FishBossPointer>().pointer;
        AssertAlong(lm.firstBoss.transform.position - fish.transform.position, pointer.up);
        Kill(lm.firstBoss);
        Run(1);
        AssertAlong(lm.secondBoss.transform.position - fish.transform.position, pointer.up);
        Kill(lm.secondBoss);
        Kill(lm.finalBoss);
        Run(1);
        Assert.False(pointer.gameObject.activeSelf);
    }

    [Fact]
    public void BlueCannonsSpawnOnlyAfterTheSecondBoss()
    {
        // Destroys every cannon in the level and reports whether the replacements two frames later
        // include a TripleCannon.
        bool NewCannonsHoldABlueOne()
        {
            Under<Cannon>(lm.levelContainer).ForEach(c => Object.Destroy(c.gameObject));
            Run(2);
            return Under<TripleCannon>(lm.levelContainer).Count > 0;
        }
        // Ten rounds with no blue cannon before the second boss falls; after it falls, up to 20
        // rounds are allowed for one to appear.
        for (int i = 0; i < 10; i++)
        {
            Assert.False(NewCannonsHoldABlueOne());
        }
        Kill(lm.secondBoss);
        bool blue = false;
        for (int i = 0; i < 20 && !blue; i++)
        {
            blue = NewCannonsHoldABlueOne();
        }
        Assert.True(blue);
    }

    [Fact]
    public void WhicheverBossFallsTheNextLivingOneIsActiveAndOnlyAllThreeEndTheGame()
    {
        // With the second boss down first, the first stays active. The final boss becomes active
        // only after both fall.
        Kill(lm.secondBoss);
        Assert.Same(lm.firstBoss, lm.activeBoss);
        Kill(lm.firstBoss);
        Assert.Same(lm.finalBoss, lm.activeBoss);
        Assert.False(lm.gameFinished);
        Kill(lm.finalBoss);
        Assert.True(lm.gameFinished);
    }
}
