/*
 * Gates step counting on a press flag: after MixtureOnPressed sets it, each EnableNext call
 * increments Current, adds 1/63 to level progress, scales the sibling "Parent" to TargetScale over
 * one second, then disables the sibling "Exit" collider, and completes the level when Current
 * reaches one below the SequencedObjects length.
 */
using UnityEngine;
using DG.Tweening;
 public class PatchEnabler : MonoBehaviour
{
    public GameObject[] SequencedObjects;
    public bool OnPressed;
    public int Current;
    public Vector3 TargetScale;
    public GameObject Parent;
    public void MixtureOnPressed()
    {
        OnPressed = true;
    }

    public void EnableNext(GameObject self)
    {
        
        // The flag is never cleared, so once it is set every later call advances.
        if (OnPressed == true)
        {
            
            Current++;
            GameManager.Instance.LevelProgressBar(1f / 63f);
            Parent = self.transform.parent.Find("Parent").gameObject;
            Parent.transform.DOScale(TargetScale, 1f).OnComplete(() =>
            {
                
                self.transform.parent.Find("Exit").GetComponent<BoxCollider>().enabled = false;
            });
            // With five objects, only the fourth advance triggers completion, because the check is
            // an exact match.
            if (Current + 1 == SequencedObjects.Length)
            {

                GameManager.Instance.LevelComplete();
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
