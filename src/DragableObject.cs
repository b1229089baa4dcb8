/*
 * Lets a block be dragged along one axis between its nearest obstacles, then snaps it to whole
 * 4.5-unit steps from where the drag began. OnTouch drives the cycle: a press raycasts both ways
 * to find the free range and records the start, Update then follows the mouse inside that range,
 * and a release snaps the block, reports moves longer than 4 units to GameManager and, for the
 * master box, checks whether it passed the level's end point. A level reset puts the block back
 * where it was in Start.
 */
using UnityEngine;
using System.Collections;
public class DragableObject : MonoBehaviour {
   
    /// <summary>
    /// Marks the block whose right limit may reach the destination and whose release runs the
    /// end-point check.
    /// </summary>
    public bool masterBox;
    /// <summary>
    /// Horizontal moves along x; any other value is treated as vertical by Update and SnapObject,
    /// while GetLimits sets limits only for Horizontal or Vertical.
    /// </summary>
    public ObjectType objectType;
    public LayerMask destinationLayer;
    public delegate bool DestinationReached();
    /// <summary>
    /// Static, so one subscription serves every block; DestinationCheck invokes it only when it is
    /// not null.
    /// </summary>
    public static DestinationReached levelComplete;

    private BoxCollider thisCollider;
  
    private bool isObjectDragable;
    /// <summary>
    /// World bounds for the block's centre on its axis, set by GetLimits on each press; a limit
    /// whose ray hits nothing keeps its previous value, starting at 0.
    /// </summary>
    private float lowerLimit;
    private float upperLimit;
    /// <summary>
    /// Size of one snap step on each axis.
    /// </summary>
    private float horizontalMoveThreshold = 4.5f;
    private float veticalMoveThreshold = 4.5f;
    /// <summary>
    /// Captured once in Start and restored by OnReset.
    /// </summary>
    private Vector3 startingPosition;
    /// <summary>
    /// Position when the current drag began; the snap remainder and the move report are measured
    /// from it.
    /// </summary>
    private Vector3 initPosition;
    /// <summary>
    /// True between a press and its release, so a repeated press does not re-measure limits and a
    /// release without a press does not snap.
    /// </summary>
    private bool snappingFlag = false;    
    private bool IsColliding = false;


    void Start()
    {
        thisCollider = (BoxCollider)GetComponent<Collider>();   
		startingPosition = transform.position;        
    }
    
    void Update()
    {
        if (isObjectDragable)
        {
            if (objectType == ObjectType.Horizontal)
            {
       
                // Only the dragged axis follows the pointer; the other coordinates are kept, and
                // the clamp stops the block at the limits found on press.
                transform.position = new Vector3(Mathf.Clamp(GetMousePosition().x, lowerLimit, upperLimit), transform.position.y, transform.position.z);   
  
            }
            else
            {
                transform.position = new Vector3(transform.position.x,Mathf.Clamp(GetMousePosition().y,lowerLimit,upperLimit),transform.position.z);
            }
        }
    }
    /// <summary>
    /// Subscribes OnReset to the level reset event; OnDisable removes the subscription so disabled
    /// blocks are not moved.
    /// </summary>
    void OnEnable()
    {
        GameManager.resetLevel += OnReset;
		Debug.Log("name: " + gameObject.name);
        if (name == "MainBox")
        {
            Socials.instance.TakeSnap();
        }
    }

    void OnDisable()
    {
        GameManager.resetLevel -= OnReset;
    }

    public Vector3 GetMousePosition()
    {
        Vector3 mouseInput = Input.mousePosition;
        return Camera.main.ScreenToWorldPoint(mouseInput);
    }

    /// <summary>
    /// Press (true) and release (false) must alternate: a press measures limits and records the
    /// start, a release snaps; isObjectDragable then mirrors the state so Update follows the
    /// pointer only while pressed.
    /// </summary>
    public void OnTouch(bool state)
    {
        if (state && !snappingFlag)
        {
            GetLimits();
            initPosition = transform.position;
            snappingFlag = true;
        }
        else if(snappingFlag)
        {
            SnapObject();
            snappingFlag = false;
        }
        isObjectDragable = state;
    }

    public void OnReset()
    {
        transform.position = startingPosition;
    }


    /// <summary>
    /// Casts 50-unit rays both ways along the block's axis from its centre; each limit is the hit
    /// point less half the collider's size, so the block's edge stops at the obstacle. The master
    /// box takes its right limit from GetUpperLimitForMaster instead.
    /// </summary>
    void GetLimits()
    {
        RaycastHit hit;
        Vector3 ray = transform.position;

        if (objectType == ObjectType.Horizontal)
        {
            Debug.DrawRay(ray, Vector3.right * 50, Color.green);
            if (Physics.Raycast(ray, Vector3.right, out hit, 50.0f))
            {
                if (masterBox)
                {
                    upperLimit = GetUpperLimitForMaster(hit.transform);
                }
                else
                {
                    upperLimit = hit.point.x - thisCollider.size.x * 0.5f;
                }
                
            }
            Debug.DrawRay(ray, Vector3.left * 50, Color.green);
            if (Physics.Raycast(ray, Vector3.left, out hit, 50.0f))
            {
                lowerLimit = hit.point.x + thisCollider.size.x * 0.5f;
            }
        }
        else if (objectType == ObjectType.Vertical)
        {
            
            Debug.DrawRay(ray, Vector3.up*50, Color.green);
            if (Physics.Raycast(ray, Vector3.up, out hit, 50.0f))
            {
                    upperLimit = hit.point.y - thisCollider.size.y * 0.5f;
            }

            Debug.DrawRay(ray, Vector3.down*50, Color.green);
            if (Physics.Raycast(ray, Vector3.down, out hit, 50.0f))
            {
                lowerLimit = hit.point.y + thisCollider.size.y * 0.5f;
            }
            
        }
    }

    /// <summary>
    /// Casts right again; if the hit is tagged "Destination" the limit is the hit point itself,
    /// letting the centre reach it, otherwise half the collider width short of it. If this ray
    /// misses, it falls back on the given transform's position minus half the width.
    /// </summary>
    float GetUpperLimitForMaster(Transform hitTransform)
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.right, out hit, 50.0f))
        {
            if (hit.transform.CompareTag("Destination"))
            {
                return hit.point.x;  
            }
            else
            {
                return hit.point.x - thisCollider.size.x * 0.5f;
            }
        }

        Debug.Log(upperLimit);
        return hitTransform.position.x - thisCollider.size.x * 0.5f;
    }

    void SnapObject()
    {
        if (objectType == ObjectType.Horizontal)
        {
            // C# % keeps the sign of the dividend, so a left move gives a negative remainder, e.g.
            // -7 % 4.5 = -2.5.
            float xDiff = (transform.position.x - initPosition.x) % horizontalMoveThreshold;
            SnapHorizontal(xDiff);

            // A snapped move is a whole number of 4.5 steps, so more than 4 means the block ended
            // at least one step from its start; snapping back to the start is not reported.
            if (Mathf.Abs(transform.position.x - initPosition.x) > 4)
            {
                GameManager.instance.ObjectMotionCapture(transform, initPosition);
            }
        }
        else
        {
            float yDiff = (transform.position.y - initPosition.y) % veticalMoveThreshold;
            SnapVertical(yDiff);

            if (Mathf.Abs(transform.position.y - initPosition.y) > 4)
            {
                GameManager.instance.ObjectMotionCapture(transform, initPosition);
            }
        }
        // Runs after snapping, so the end-point test sees the final position.
        if (masterBox)
        {
            DestinationCheck();
        }
    }

    /// <summary>
    /// Moves the block to the nearest step: a remainder past half a step (2.25) rounds away from
    /// the start, otherwise it is undone. Example: +7 gives 2.5, so 2.0 is added to land at +9; +1
    /// is removed to land back at 0; -7 gives -2.5 and 2.0 more is subtracted to land at -9.
    /// Remainders between -2 and 0 fall to the second branch and are undone.
    /// </summary>
    void SnapHorizontal(float xDiff)
    {
        if (xDiff < -2)
        {
            if (Mathf.Abs(xDiff) > horizontalMoveThreshold/2)
            {
                transform.position = new Vector3(transform.position.x - (horizontalMoveThreshold - Mathf.Abs(xDiff)), transform.position.y, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x - xDiff, transform.position.y, transform.position.z);
            }
        }
        else
        {
            if (xDiff > horizontalMoveThreshold / 2)
            {
                transform.position = new Vector3(transform.position.x + (horizontalMoveThreshold - xDiff), transform.position.y, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x - xDiff, transform.position.y, transform.position.z);
            }   
        }
    }

    /// <summary>
    /// Same rounding as SnapHorizontal, applied to y with the vertical step.
    /// </summary>
    void SnapVertical(float yDiff)
    {
        if (yDiff < -2)
        {
            if (Mathf.Abs(yDiff) > veticalMoveThreshold / 2)
            {
                transform.position = new Vector3(transform.position.x,transform.position.y - (veticalMoveThreshold - Mathf.Abs(yDiff)), transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - yDiff, transform.position.z);
            }
        }
        else
        {
            if (yDiff > veticalMoveThreshold / 2)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + (veticalMoveThreshold - yDiff), transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - yDiff, transform.position.z);
            }
        }
        
    }

    /// <summary>
    /// Acts only when the block's x is beyond GameManager's EndPoint; the LevelManager call is
    /// delayed 0.1 s through the coroutine, while the levelComplete delegate is invoked at once and
    /// a false result is logged.
    /// </summary>
    void DestinationCheck()
    {
        if (transform.position.x > GameManager.instance.EndPoint.position.x)
        {
            if (masterBox)
            {
                Debug.Log("Reached Destination 1");
			Debug.Log("Level Complete");
			Debug.Log("Now");
			
			StartCoroutine(wait(0.1f));

            }
            if (levelComplete != null)
            {
                Debug.Log("Reached Destination 2");
                if (!levelComplete())
                {
                    Debug.Log("Level Not Complete");
                    Debug.Log("comp" + name);
                }
            }
            
        }
    }

	/// <summary>
	/// Waits the given seconds, then passes the parent's name to LevelManager as the completed
	/// level.
	/// </summary>
	IEnumerator wait(float timer)
	{
		yield return new WaitForSeconds(timer);
		LevelManager.instance.OnNewLevelComplete(transform.parent.name);
	}
    /// <summary>
    /// IsColliding tracks whether this block is touching a collider tagged "Destination";
    /// OnTriggerExit clears it.
    /// </summary>
    void OnTriggerEnter(Collider Col)
    {
         if (Col.tag == "Destination")
         {
            IsColliding = true;
         }
    }

    void OnTriggerExit(Collider Col)
    {
		
            if (Col.tag == "Destination")
            {
                IsColliding = false;
            }

    }
}
