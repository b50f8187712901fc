/*
 * Holds a level's progress total and completion flag behind a static Instance, which each Awake
 * overwrites with the newest manager.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public float LevelProgress;
    public bool LevelCompleted;

    void Awake()
    {
        Instance = this;
    }

    public void LevelProgressBar(float amount)
    {
        LevelProgress += amount;
    }

    public void LevelComplete()
    {
        LevelCompleted = true;
        Debug.Log("Level Complete");
    }
}
