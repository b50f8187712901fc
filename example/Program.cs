/*
 * Runs three demo scenes and logs what happens. The patch sequence is armed, then stepped four
 * times with one second of frames per step. The fence walk runs once with whole items and once
 * with planks. The promo icon runs against a local HTTPS server.
 */
using UnityEngine;

var patches = Scenes.Patches();
patches.EnableNext(patches.SequencedObjects[0]);
patches.MixtureOnPressed();
foreach (var patch in patches.SequencedObjects.Take(4))
{
    patches.EnableNext(patch);
    for (int frame = 0; frame < 4; frame++) Engine.Frame(0.25f);
    var (group, manager) = (patch.transform.parent, GameManager.Instance);
    Debug.Log($"Step {patches.Current}: progress {manager.LevelProgress:F4}, Parent {group.Find("Parent").localScale}, " +
        $"Exit collider {group.Find("Exit").GetComponent<BoxCollider>().enabled}, level complete {manager.LevelCompleted}");
}

foreach (var childsOnly in new[] { false, true })
{
    var fences = Scenes.Fences(StartingSide.Left, childsOnly);
    var parts = Scenes.Parts(fences.ObjectsToPlace, childsOnly);
    Scenes.Walk(fences, 11);
    Debug.Log($"Landed at {string.Join(", ", parts.Select(part => part.position))}; progress {GameManager.Instance.LevelProgress:F4}");
}

using var server = Scenes.PromoServer();
var icon = Scenes.Icon();
Engine.Frame(0.02f);
// The loop stops early once RunUntil gives false, that is, when the icon was not fully shown
// within its frames.
for (int press = 0; press < 3 && Engine.RunUntil(() => icon.GetComponent<CanvasGroup>().alpha == 1f); press++, icon.goPromoGame())
    Debug.Log("Icon shown: pressing it");
