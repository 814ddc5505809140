using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
	[HideInInspector]  //reduce to public when post and hide in inspector publicly
	public bool isBlack;

	[HideInInspector] //reduce to public when post and hide in inspector publicly
		public float fadeSpeed = 0.5f;

	public RawImage rawImage;
	public RectTransform rectTransform;

	/// <summary>
	/// Sizes the overlay to the screen and starts it fully transparent.
	/// </summary>
	void Start ()
	{
		rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);		
		rawImage.color = Color.clear;
	}


	void Update () 
	{
		if(isBlack)
		{
			// Lerp by a per-frame factor only approaches black, so the alpha check snaps it and
			// loads the leaderboard.
			rawImage.color = Color.Lerp (rawImage.color, Color.black, Time.deltaTime * fadeSpeed);
			if(rawImage.color.a > 0.9f)
			{
				rawImage.color = Color.black;
				SceneManager.LoadScene("LeaderBoard_Online");
			}
		}
	}
	public void BackGroundControl()
	{
		isBlack = true;
	}
}
