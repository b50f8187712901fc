/*
 * Checks three things. The first is PatchEnabler's steps, progress and level completion. The
 * second is PlacingFences putting fences or their planks on the slots as the player walks, firing
 * its events and turning off on an empty array. The third is PromoIcon2 showing games from a local
 * server in turn and logging a failed download. Each test rebuilds its scene, which resets the
 * static engine world first.
 */
using UnityEngine;
using Xunit;

// The engine's world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PatchEnablerTests
{
    [Fact]
    public void EachArmedStepGrowsItsParentThenClosesItsExitAndTheFourthOfFiveCompletesTheLevel()
    {
        var patches = Scenes.Patches();
        patches.EnableNext(patches.SequencedObjects[0]);
        patches.MixtureOnPressed();
        for (int step = 0; step < 4; step++)
        {
            var group = patches.SequencedObjects[step].transform.parent;
            var (parent, exit) = (group.Find("Parent"), group.Find("Exit").GetComponent<BoxCollider>());
            patches.EnableNext(patches.SequencedObjects[step]);
            // The arming calls before the loop are expected to add nothing and each later
            // EnableNext 1/63, so the fourth reads 4/63, about 0.06349.
            Assert.Equal((step + 1) / 63f, GameManager.Instance.LevelProgress, 5);
            Assert.Equal(step == 3, GameManager.Instance.LevelCompleted);
            // Three frames of 0.25 s must leave the grow short of TargetScale and the exit still
            // on; the fourth, reaching 1 s, must finish both.
            for (int frame = 0; frame < 3; frame++) Engine.Frame(0.25f);
            Assert.True(exit.enabled && parent.localScale != patches.TargetScale);
            Engine.Frame(0.25f);
            Assert.False(exit.enabled || parent.localScale != patches.TargetScale);
        }
    }
}

public class PlacingFencesTests
{
    [Theory]
    [InlineData(StartingSide.Left, false)]
    [InlineData(StartingSide.Right, false)]
    [InlineData(StartingSide.Left, true)]
    public void EachApproachPlacesTheNextFenceOnItsSlotAndEachFullSideFiresItsEvent(StartingSide side, bool childsOnly)
    {
        var fences = Scenes.Fences(side, childsOnly);
        var events = new List<string>();
        fences.MidWayEvent.AddListener(() => events.Add("MidWay " + fences.currentObjectToPlace));
        fences.EndEvent.AddListener(() => events.Add("End " + fences.currentObjectToPlace));
        var moving = Scenes.Parts(fences.ObjectsToPlace, childsOnly);
        // Sorted by z so that the n-th moving part pairs with the n-th slot along the road,
        // whichever side comes first.
        var slots = Scenes.Parts(fences.LeftArray.Concat(fences.RightArray).OrderBy(slot => slot.transform.position.z), childsOnly);
        // The first fence is placed in the frame at 1.25; its planks start 0.6, 0.9 and 1.2 s later.
        foreach (var (z, started) in childsOnly ? new[] { (1.5f, 0), (1.75f, 1), (2f, 2), (2.25f, 3) } : [(1.25f, 1)])
        {
            Scenes.Walk(fences, z);
            // Every item and plank to place starts at x 0, so a part whose x differs has started
            // flying.
            Assert.Equal(started, moving.Count(part => part.position.x != 0));
        }
        Assert.False(moving[0].GetComponent<BoxCollider>().enabled);
        Scenes.Walk(fences, 11);
        Assert.Equal(["MidWay 2", "End 4"], events);
        // Only planks add progress, barAmount per fence, giving 4 * barAmount for four fences;
        // whole items leave it at 0.
        Assert.Equal(childsOnly ? 4 * fences.barAmount : 0, GameManager.Instance.LevelProgress, 5);
        foreach (var (part, slot) in moving.Zip(slots))
        {
            // Scale is compared as lossyScale because the rows differ: a whole item starts at
            // (1.5, 2, 1) and must end at (1.5, 3, 1) on a right slot or (1.5, 1, 1) on a left
            // one.
            Assert.Equal((slot.position, slot.eulerAngles, slot.lossyScale), (part.position, part.eulerAngles, part.lossyScale));
            Assert.True(part.GetComponent<BoxCollider>().enabled);
        }
    }

    [Fact]
    public void AnEmptyArrayDisablesTheComponent()
    {
        var fences = Scenes.Fences(StartingSide.Left, false);
        fences.LeftArray = [];
        Engine.Frame(0.25f);
        Assert.False(fences.enabled);
    }
}

public class PromoIcon2Tests : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new();

    public PromoIcon2Tests()
    {
        Console.SetOut(log);
        // pickGame is static, so each test resets it to start from the first game.
        PromoIcon2.pickGame = 0;
    }

    public void Dispose() => Console.SetOut(console);

    [Fact]
    public void TheIconShowsTheGamesInTurnSkippingThisAppAndOpensTheShownOneWhenPressed()
    {
        using var server = Scenes.PromoServer();
        var icon = Scenes.Icon();
        var canvas = icon.GetComponent<CanvasGroup>();
        Engine.Frame(0.02f);
        // Scenes.Icon gives this app the id com.example.patches, and the games expected in turn
        // never include it.
        foreach (var (width, game) in new[] { (32, "fences"), (64, "race"), (32, "fences") })
        {
            Assert.Equal(0f, canvas.alpha);
            Assert.True(Engine.RunUntil(() => canvas.alpha == 1f));
            Assert.Equal(width, icon.promoImage.texture.width);
            icon.goPromoGame();
            Assert.EndsWith("OpenURL market://details?id=com.example." + game + Environment.NewLine, log.ToString());
        }
    }

    [Fact]
    public void AFailedListDownloadIsLoggedAndTheIconStaysHidden()
    {
        Scenes.PromoServer().Dispose();
        var icon = Scenes.Icon();
        Assert.True(Engine.RunUntil(() => log.ToString().Contains("icon ERROR")));
        Assert.Equal(0f, icon.GetComponent<CanvasGroup>().alpha);
    }
}
