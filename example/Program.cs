using UnityEngine;

var (patches, manager) = (Scenes.Patches(), GameManager.Instance);
void ShowPatch(GameObject patch) => Debug.Log($"Step {patches.Current}: progress {manager.LevelProgress:F4}, Parent " +
    $"{patch.transform.parent.Find("Parent").localScale}, Exit collider {patch.transform.parent.Find("Exit").GetComponent<BoxCollider>().enabled}, " +
    $"level complete {manager.LevelCompleted}");
patches.EnableNext(patches.SequencedObjects[0]);
ShowPatch(patches.SequencedObjects[0]);
patches.MixtureOnPressed();
foreach (var patch in patches.SequencedObjects.Take(4))
{
    patches.EnableNext(patch);
    ShowPatch(patch);
    for (int frame = 0; frame < 4; frame++) Engine.Frame(0.25f);
    ShowPatch(patch);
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
for (int press = 0; press < 3 && Engine.RunUntil(() => icon.GetComponent<CanvasGroup>().alpha == 1f); press++, icon.goPromoGame())
    Debug.Log($"Icon shown, thumbnail {icon.promoImage.texture.width}x{icon.promoImage.texture.height}: pressing it");
