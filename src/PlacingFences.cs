/*
 * Moves a sequence of objects onto slots in two sides of placeholder arrays as a reference
 * transform comes near each slot, using DOTween. Each frame Update measures the distance from
 * RefrenceObject to the current slot; once it falls below ObejctWidth it sets StartTweening, and
 * the next frame tweens ObjectsToPlace[currentObjectToPlace] onto that slot, either whole or child
 * by child. When every slot on the first side is used, MidWayEvent fires and the other side's
 * array takes over; finishing a side again fires EndEvent. Start must run first so that ArraytoUse
 * is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;



public class PlacingFences : MonoBehaviour {
    public GameObject[] LeftArray;
    public GameObject[] RightArray;
    public StartingSide FirstSide;
    public GameObject[] ObjectsToPlace;
    public bool TweenChildsOnly;
    public bool ScaledObjects;
    public float MovementDuration;
    public Transform RefrenceObject;
    public float ObejctWidth;
    public int[] ChildOrder;
    /// <summary>
    /// Index into ObjectsToPlace; it is not reset on a side switch, so it keeps counting across
    /// both sides.
    /// </summary>
    public int currentObjectToPlace;
    /// <summary>
    /// Index into ArraytoUse, the current slot; it goes back to 0 each time the side switches.
    /// </summary>
    public int Objectcounter;
    GameObject[] ArraytoUse;
    /// <summary>
    /// False until the first side is finished; it decides whether MidWayEvent or EndEvent fires.
    /// </summary>
    public bool CallEndNow;

    [SerializeField]
    public UnityEvent MidWayEvent;

    [SerializeField]
    public UnityEvent EndEvent;
    public float barAmount = 0.0227272727272727f;

    // Use this for initialization
    void Start () {
        // Picks the starting slot array; Update reads ArraytoUse and disables this component if
        // the array is empty.
        if (FirstSide == StartingSide.Left)
        {
            ArraytoUse = LeftArray;
        }
        else
        {
            ArraytoUse = RightArray;
        }
    }
	
	// Update is called once per frame
	void Update () {
		if(ArraytoUse.Length>0 && RefrenceObject!=null && ObjectsToPlace.Length>0)
        {
            PositionRefrenceObject = RefrenceObject.position;
            // The trigger and the tween happen on separate frames: the distance check sets this
            // flag, and the next Update performs the placement.
            if (StartTweening)
            {
                if (TweenChildsOnly)
                {
                    TweenChildstoDestination(ObjectsToPlace[currentObjectToPlace], ArraytoUse[Objectcounter], MovementDuration);
                }
                else
                {
                    TweenToDestination(ObjectsToPlace[currentObjectToPlace], ArraytoUse[Objectcounter], MovementDuration);
                }

                // Both indices move together, so object n goes to slot n on the first side.
                if (Objectcounter < ArraytoUse.Length) { currentObjectToPlace += 1; Objectcounter += 1; }
                // Switching to the array opposite FirstSide, not toggling, so both the midway and
                // end switches select the same second array.
                if (Objectcounter >= ArraytoUse.Length)
                {
                    Debug.Log("Switching Sides");
                    if (!CallEndNow)
                    {
                        CallEndNow = true;
                        MidWayEvent.Invoke();
                    }
                    else
                    {
                        EndEvent.Invoke();
                    }
                    if (FirstSide == StartingSide.Left)
                    {
                        ArraytoUse = RightArray;
                    }
                    else
                    {
                        ArraytoUse = LeftArray;
                    }
                    Objectcounter = 0;
                }
                StartTweening = false;
            }
            else
            {
                // Distance is measured in world space against the slot still waiting to be filled.
                Distance = Vector3.Distance(PositionRefrenceObject, ArraytoUse[Objectcounter].transform.position);
                if (Distance < ObejctWidth)
                {


                    StartTweening = true;
                }
            }
        }
        else
        {
            Debug.Log("Fix Unassigned array, DISABLING Self");
            // Disabling stops Update from logging this every frame.
            this.enabled = false;
        }
	}
    public void TweenToDestination(GameObject ObjectToMove, GameObject DestinationObject, float Duration)
    {
        Debug.Log("Tween to Destination");
        // GetComponentsInChildren includes the object's own colliders; they stay off until the
        // rotation tween completes.
        Collider[] ObejctCollidersTweening = ObjectToMove.transform.GetComponentsInChildren<Collider>();
        for (int i = 0; i < ObejctCollidersTweening.Length; i++)
        {
            ObejctCollidersTweening[i].enabled = false;
        }
        // Unparenting makes localScale equal world scale, so tweening to the slot's lossyScale
        // matches its world size.
        ObjectToMove.transform.parent = null;
        ObjectToMove.transform.DOMove(DestinationObject.transform.position, Duration, false);
        ObjectToMove.transform.DOScale(DestinationObject.transform.lossyScale, Duration);
        // Only the rotation tween re-enables colliders; the move and scale tweens share the same
        // duration.
        ObjectToMove.transform.DORotate(DestinationObject.transform.eulerAngles, Duration).OnComplete(() =>
        {
            Collider[] ObejctColliders = ObjectToMove.transform.GetComponentsInChildren<Collider>();
            for(int i=0; i < ObejctColliders.Length; i++)
            {
                ObejctColliders[i].enabled = true;
            }


        });
    }
    public void DelayedTweenToDestination(GameObject ObjectToMove, GameObject DestinationObject, float Duration, float RelativeDelay)
    {
        Debug.Log("Delayed Tween Destination");
        Collider[] ObejctCollidersTweening = ObjectToMove.transform.GetComponentsInChildren<Collider>();
        for (int i = 0; i < ObejctCollidersTweening.Length; i++)
        {
            ObejctCollidersTweening[i].enabled = false;
        }
        ObjectToMove.transform.parent = null;
        ObjectToMove.transform.DOMove(DestinationObject.transform.position, Duration, false).SetDelay(RelativeDelay);
        ObjectToMove.transform.DOScale(DestinationObject.transform.lossyScale, Duration).SetDelay(RelativeDelay);
        // The same delay is applied to all three tweens, so they still start together.
        ObjectToMove.transform.DORotate(DestinationObject.transform.eulerAngles, Duration).OnComplete(() =>
        {
            Collider[] ObejctColliders = ObjectToMove.transform.GetComponentsInChildren<Collider>();
            for (int i = 0; i < ObejctColliders.Length; i++)
            {
                ObejctColliders[i].enabled = true;
            }


        }).SetDelay(RelativeDelay);
    }
    public void TweenChildstoDestination(GameObject ObjectToMove, GameObject DestinationObject, float Duration)
    {
		GameManager.Instance.LevelProgressBar(barAmount);
		ObjectToMove.transform.parent = null;
        Debug.Log("TweeningChilds");
        // The count is read before the loop because each call unparents a child and shrinks
        // childCount.
        int NumberChilds = ObjectToMove.transform.childCount;
        float FirstDelay = 0.3f;
        for (int i = 0; i < NumberChilds; i++)
        {
            FirstDelay += 0.3f;
            Debug.Log(ObjectToMove.transform.childCount);
            // Always taking child 0 works because the previous child was just unparented;
            // destination children are still taken by index i. With FirstDelay starting at 0.3 and
            // raised before each call, delays are 0.6, 0.9, 1.2 seconds, each tween lasting 1
            // second.
            DelayedTweenToDestination(ObjectToMove.transform.GetChild(0).gameObject,
                DestinationObject.transform.GetChild(i).gameObject, 1, FirstDelay);
        }
    }
    public int LastObjectMoved;


    public Vector3 PositionRefrenceObject;
    public bool StartTweening;
    public float Distance;
}
