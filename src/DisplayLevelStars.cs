/*
 * Each time the object is enabled, its name parsed as an integer minus one selects a saved
 * PlayerPrefs move score, and that score sets three star sprites to the lit "stars" or the empty
 * "stars_bg" image.
 */
using UnityEngine;

public class DisplayLevelStars : MonoBehaviour {

	private float levelBestMoves;

	void OnEnable () {
		DisplayStars();
	}
	
	void DisplayStars () {
		tk2dSprite star1 = transform.Find("Stars").Find("Star1").GetComponent<tk2dSprite>();
		tk2dSprite star2 = transform.Find("Stars").Find("Star2").GetComponent<tk2dSprite>();
		tk2dSprite star3 = transform.Find("Stars").Find("Star3").GetComponent<tk2dSprite>();

		levelBestMoves = PlayerPrefs.GetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + (int.Parse(transform.name) - 1));

		// With no saved key the sprites stay as they are; a score of 3 lights all three, 2 lights
		// two, and any other value lights only the first.
		if (PlayerPrefs.HasKey("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + (int.Parse(transform.name) - 1)))
		{
			if (levelBestMoves == 3)
			{	
				star1.SetSprite("stars");
				star2.SetSprite("stars");
				star3.SetSprite("stars");
			}
			else if (levelBestMoves == 2)
			{
				star1.SetSprite("stars");
				star2.SetSprite("stars");
				star3.SetSprite("stars_bg");	
			}
			else
			{
				star1.SetSprite("stars");
				star2.SetSprite("stars_bg");	
				star3.SetSprite("stars_bg");
			}
		}
	}
}//end of DisplayLevelStars
