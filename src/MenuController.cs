using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary> Controls which menu is shown.
/// It uses the singleton design pattern, though this can be changed depending 
/// upon the concept (some saying singletons are bad).
/// </summary>
public class MenuController : MonoBehaviour
{
	/// <summary>An instance of the controller itself, which should be a singleton design both professionally and for good design</summary>
	private static MenuController _instance;
	
	/// <summary>Which state of the menu controller upon start</summary>
	[Header("Menu States")]
	public MenuState defaultState;
	
	///<summary>These are the possible menu states of the menu its self, which have public objects that may be defined within the inspecter</summary>
	[Header("Menu Objects")]
	public GameObject mainMenu;
	public GameObject settingsAudioMenu;

	///<summary>The current state of the menu, which does not exist in the inspector, but is based on what the game is currently inputed as.  Changing this allows the UI to change</summary>
	MenuState activeState;
	
	///<summary>Description: As long as this is a singleton, you'll have this do nothing but remind you if something is wrong.</summary> 
	void Awake()
	{
		// A second controller logs and returns but stays active, so its Start and Update still run
		// and change its own menu objects.
		if (MenuController._instance != null)
		{
			Debug.Log("More than one menu controller should never exist in a single instance!");
			return;
		}
		_instance = this;
	}

	///<summary>Sets the default state of the menu, sets the UI menu to the default menu.</summary>
	void Start()
	{
		// Assigning through the property hides every menu object that does not match the state.
		CurrentState = defaultState;
	}

	///<summary>This just checks if the "back" key is pressed, and returns the menu to the main/default state.</summary>
	void Update()
	{
		// Returns to the default state on key release, not on key press.
		if (Input.GetKeyUp(ReturnToDefault))
		{
			CurrentState = defaultState;
		}
	}
	///<summary>This tells the inspector what key will be used to return to the main menu state in the menu.</summary>
	[Header("Menu Controller")]
	public KeyCode ReturnToDefault = KeyCode.Escape;

	///<summary>Returns the reference to the single instance of this script.</summary>
	public static MenuController Instance
	{
		get
		{
			return _instance;
		}
	}

	///<summary>This will load the menu states for use with the UI within Unity.  If you add a different menu state, you'll need to alter this again.</summary>
	public MenuState CurrentState
	{
		get
		{
			return activeState;
		}

		set
		{
			activeState = value;

			// Only Main and SettingsAudio have objects, so any other state hides both menus and
			// leaves a blank screen.
			mainMenu.SetActive(activeState == MenuState.Main);
			settingsAudioMenu.SetActive(activeState == MenuState.SettingsAudio);
		}
	}
	///<summary>The possible states of the menu.</summary>
	public enum MenuState
	{
		///<summary>This means its the main state.</summary>
		Main,
		///<summary>Not in use</summary>
		NewGameSelect,
		///<summary>Not in use</summary>
		LoadGameSelect,
		///<summary>Not in use</summary>
		SettingsMain,
		///<summary>Shows the audio settings menu.</summary>
		SettingsAudio,
		///<summary>Not in use.</summary>
		SettingsGraphics, 
		///<summary>Not in use.</summary>
		SettingsControls
	}

	///<summary>Just a series of functions that are flexible to use dependant on game design.</summary>
	public void SetMainMenu()
	{
		CurrentState = MenuState.Main;
	}
	///<summary>Sets the new game menu state.</summary>
	public void SetNewGameMenu()
	{
		CurrentState = MenuState.NewGameSelect;
	}
	///<summary>Sets the load game menu state.</summary>
	public void SetLoadGameMenu()
	{
		CurrentState = MenuState.LoadGameSelect;
	}
	
	///<summary> These are useful for the developer, you would sort audio levels so that you are able to test sound levels, you could adjust controls so that you're able to see how it works when attempting new logic, and what not.</summary>
	public void SetSettingsMainMenu()
	{
		CurrentState = MenuState.SettingsMain;
	}
	///<summary> These are useful for the developer, you would sort audio levels so that you are able to test sound levels, you could adjust controls so that you're able to see how it works when attempting new logic, and what not.</summary>
	public void SetSettingsAudioMenu()
	{
		CurrentState = MenuState.SettingsAudio;
	}
	///<summary> These are useful for the developer, you would sort audio levels so that you are able to test sound levels, you could adjust controls so that you're able to see how it works when attempting new logic, and what not.</summary>
	public void SetSettingsGraphicsMenu()
	{
		CurrentState = MenuState.SettingsGraphics;
	}
	///<summary> These are useful for the developer, you would sort audio levels so that you are able to test sound levels, you could adjust controls so that you're able to see how it works when attempting new logic, and what not.</summary>
	public void SetSettingsControlsMenu()
	{
		CurrentState = MenuState.SettingsControls;
	}
	

	///<summary> Useful function, and it will quit the game.</summary>
	public void QuitGame()
	{
		Application.Quit();
	}

	
}
