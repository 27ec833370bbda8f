using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary> This script handles the loading of most scenes within the game.
/// </summary>
public class LoadGameController : MonoBehaviour {
	/// <summary> This will be the start scene upon a new game beginning,
	/// and will be a public string that will need to be changed so that
	/// a new game has a proper start.
	/// </summary>
	public string startScene;

	
	/// <summary> This function loads the specific main menu scene.
	/// </summary>
	public void LoadMainMenu() {
		// Scene names must match scenes added to the build settings or the load fails.
		SceneManager.LoadScene("MainMenu");
	}

	/// <summary> This function loads the specific scene of the game, or in
	/// other words, it loads the current "idle" or "start" scene of the 
	/// game.
	///</summary>
	public void LoadGame() {
		// startScene has to be filled in on the inspector and added to the build settings.
		SceneManager.LoadScene(startScene);
	}

	/// <summary> This function loads the specific credits scene.  
	///</summary>
	public void LoadCreditsScene() {
		// The credits scene name includes the leading underscore.
		SceneManager.LoadScene("_Credits");
	}
}
