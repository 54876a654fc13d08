/*
 * Hooks up the three menu buttons when the scene starts: two load the scene named by their string,
 * and the third quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
	public Button playButton;
	public Button playTutorialButton;
	public Button quitButton;

	void Start ()
	{	
		playButton.onClick.AddListener(() =>
		{
			Application.LoadLevel("level");
		});

		playTutorialButton.onClick.AddListener(() =>
		{
			Application.LoadLevel("tutorial");
		});

		quitButton.onClick.AddListener(() =>
		{
			Application.Quit();
		});
	}
}
