/*
 * When a collider named "MainBox" enters this trigger, its parent's name is logged and parsed for
 * a number, then the static levelComplete delegate is called if subscribed, logging "complete"
 * when it returns false.
 */
using UnityEngine;

public class DestinationObject : MonoBehaviour {

    public static DestinationReached levelComplete;
	
	// Use this for initialization
	void Start () {
        Debug.Log("bla");
	}
  
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider collidingObject)
    {
        if (collidingObject.name == "MainBox")
        {
            Debug.Log(collidingObject.transform.parent.name + "bla");

            CalculateLevelComplete(collidingObject);
            if (collidingObject.transform.name.Equals("MainBox"))
            {
                if (levelComplete != null && !levelComplete())
                {
                    Debug.Log("complete");
                }
            }


            Debug.Log("triggered : " + collidingObject.transform.name);
        }
    }

    void CalculateLevelComplete(Collider coll)
    {
        
        string str = coll.transform.parent.name;
        // Drops the first five characters, so a parent named "Level12" yields "12"; a shorter name
        // makes Substring throw, and non-digit text makes int.Parse throw.
        string n = str.Substring(5);
        int number = int.Parse(n); 
    }

    public delegate bool DestinationReached();
}
