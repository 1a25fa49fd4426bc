/*
 * Checks three of the game's rules on bare objects outside any scene: counting sticky pieces,
 * dropping destroyed entries from a list, and placing random points on a ring. Parallel runs are
 * switched off for the whole assembly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's own rules that need no scene.
public class RuleTests
{
    /// <summary>
    /// A sticky piece under parent, or a root when parent is null, with its own kids container as a
    /// child.
    /// </summary>
    static StickyObject Piece(Transform parent)
    {
        var go = new GameObject("Piece");
        go.transform.SetParent(parent);
        var sticky = go.AddComponent<StickyObject>();
        sticky.kidsContainer = new GameObject("Kids").transform;
        sticky.kidsContainer.SetParent(go.transform);
        return sticky;
    }

    [Fact]
    public void StickyKidsAreCountedRecursivelyWithTheRootAndWithoutPlainChildren()
    {
        StickyObject fish = Piece(null);
        StickyObject first = Piece(fish.kidsContainer);
        Piece(first.kidsContainer);
        Piece(fish.kidsContainer);
        new GameObject("Plain").transform.SetParent(fish.kidsContainer);
        // Four is the root, its two direct sticky pieces and the one nested under the first; the
        // plain child is not counted.
        Assert.Equal(4, fish.GetStickyKidsNumber());
    }

    [Fact]
    public void RemoveNullsDropsOnlyDestroyedObjects()
    {
        var kept = new GameObject("Kept");
        var list = new List<GameObject> { new GameObject("A"), kept, new GameObject("B") };
        Object.Destroy(list[0]);
        Object.Destroy(list[2]);
        // One step lets the destroyed objects go before the list is filtered.
        PlayerLoop.Step();
        LevelManager.RemoveNulls(list);
        Assert.Equal(new[] { kept }, list);
    }

    [Fact]
    public void RandomPointOnRingStaysWithinTheRingInThePlane()
    {
        for (int i = 0; i < 200; i++)
        {
            // The centre's z of -10 is dropped: each point has z 0 and lies 60 to 80 from (5, -3).
            Vector3 p = LevelManager.GetRandomPointOnRing(new Vector3(5f, -3f, -10f), 60f, 80f);
            float d = Vector3.Distance(p, new Vector3(5f, -3f));
            Assert.InRange(d, 60f, 80f);
            Assert.Equal(0f, p.z);
        }
    }
}
