using UnityEngine;

/// <summary>
/// Hands the pointer to the blocks: a press on a block calls its OnTouch(true), and the release
/// calls OnTouch(false) on that same block.
/// </summary>
public class TouchController : MonoBehaviour
{
    private DragableObject touched;

    void Update()
    {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            touched = hit.transform.GetComponent<DragableObject>();
            if (touched != null)
            {
                touched.OnTouch(true);
            }
        }
        else if (Input.GetMouseButtonUp(0) && touched != null)
        {
            touched.OnTouch(false);
            touched = null;
        }
    }
}
