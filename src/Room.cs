/*
 * Base class for a room scene. Subclasses override EnterRoom, ProcessRoomStates and ExitRoom,
 * which run on Start, on each unpaused and unlocked frame, and on OnDestroy. Helpers pass text,
 * item pickups, code and text input and save windows to the UI managers. Modal helpers set
 * LockRoomInteraction until their window's callback runs, and some also block pausing. Pausing
 * stops room logic and the timing manager and hands the cursor to the pause window. Scene loads
 * are either immediate or a door transition that freezes Update until the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Room : MonoBehaviour
{
	[Header("Generic Room Properties")]
	[SerializeField]
	private Cubemap _EnvironmentMap;

	[SerializeField]
	private AudioClip DoorAudioClip;

	protected enum TransitionType
	{
		None,
		Door
	}

	private bool LockRoomInteraction;
	protected double timeToExecute;
	/// <summary>
	/// Reset to 0 by EnterRoom, so each entry starts from sub-state 0.
	/// </summary>
	protected int SubState;

	private bool WaitingToLoadScene;

	protected bool CanPause;
	private bool _IsPaused;

	private CursorBehaviour.CursorModes PreviousCursorMode;

	public Cubemap EnvironmentMap
	{
		get { return _EnvironmentMap; }
	}

	/// <summary>
	/// InitializePause runs before EnterRoom, so a subclass's entry code sees pausing allowed and
	/// can turn it off.
	/// </summary>
	private void Start()
	{
		InitializePause();

		EnterRoom();
	}

	private void OnDestroy()
	{
		ExitRoom();
	}

	private void Update()
	{
		// Set by a door transition; room logic stays frozen until the new scene loads.
		if (WaitingToLoadScene)
		{
			return;
		}

		if (IsPaused)
		{
			return;
		}

		ProcessPause();
		// Checked again because ProcessPause may have just paused, and room states must not run in
		// that same frame.
		if (IsPaused)
		{
			return;
		}

		// Pausing is still checked above while locked, unless the helper that locked also cleared
		// CanPause.
		if (LockRoomInteraction)
		{
			return;
		}

		ProcessRoomStates();
	}

	protected virtual void EnterRoom()
	{
		// Overrides that skip the base call leave SubState at its previous value.
		SubState = 0;
	}

	protected virtual void ProcessRoomStates()
	{
	}

	protected virtual void ExitRoom()
	{
	}

	protected bool Interact()
	{
		return InputManager.Instance.Interact;
	}

	protected bool CheckInteraction(InteractableObject Object)
	{
		return GameManager.Instance.UIManager.Cursor.CheckInteraction(Object);
	}

	protected string GetText(string TextID)
	{
		return GameManager.Instance.LocalizationManager.GetText(TextID);
	}

	protected void SetDescriptionText(string Text)
	{
		// Description text turns the cursor on and activates the collision group so objects can be
		// hovered; interaction text does the opposite with the collision group.
		GameManager.Instance.UIManager.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Enabled);

		GameManager.Instance.UIManager.TextBoxManager.SetDescriptionText(Text);
		GameManager.Instance.CollisionsGroup.SetActive(true);
	}

	protected void SetLocalizedDescriptionText(string TextID)
	{
		GameManager.Instance.UIManager.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Enabled);

		GameManager.Instance.UIManager.TextBoxManager.SetLocalizedDescriptionText(TextID);
		GameManager.Instance.CollisionsGroup.SetActive(true);
	}

	protected void SetInteractionText(string Text)
	{
		// Defaults to a disabled cursor with the input button shown.
		SetInteractionText(Text, CursorBehaviour.CursorModes.Disabled, true);
	}
	protected void SetInteractionText(string Text, CursorBehaviour.CursorModes CursorMode)
	{
		SetInteractionText(Text, CursorMode, true);
	}
	protected void SetInteractionText(string Text, CursorBehaviour.CursorModes CursorMode, bool ShowInputButton)
	{
		GameManager.Instance.UIManager.Cursor.SetCursorMode(CursorMode);

		GameManager.Instance.UIManager.TextBoxManager.SetInteractionText(Text, ShowInputButton);
		GameManager.Instance.CollisionsGroup.SetActive(false);
	}
	protected void SetLocalizedInteractionText(string TextID)
	{
		SetLocalizedInteractionText(TextID, CursorBehaviour.CursorModes.Disabled, true);
	}
	protected void SetLocalizedInteractionText(string TextID, CursorBehaviour.CursorModes CursorMode)
	{
		SetLocalizedInteractionText(TextID, CursorMode, true);
	}
	protected void SetLocalizedInteractionText(string TextID, CursorBehaviour.CursorModes CursorMode, bool ShowInputButton)
	{
		GameManager.Instance.UIManager.Cursor.SetCursorMode(CursorMode);

		GameManager.Instance.UIManager.TextBoxManager.SetLocalizedInteractionText(TextID, ShowInputButton);
		GameManager.Instance.CollisionsGroup.SetActive(false);
	}

	protected void ForceHideTextBox(bool Value)
	{
		GameManager.Instance.UIManager.TextBoxManager.ForceHide(Value);
	}

	protected void ShowImage(Image Image)
	{
		ShowImage(Image, true);
	}
	protected void ShowImage(Image Image, bool Value)
	{
		Image.gameObject.SetActive(Value);
	}

	protected void GetItem(ItemsData.ItemIDs ItemID)
	{
		LockRoomInteraction = true;

		// The lock stays on until the get-item window's OnHidden calls back.
		GameManager.Instance.UIManager.GetItemManager.Show(ItemID, delegate
		{
			LockRoomInteraction = false;
		});
	}

	protected void ShowNumericInput(NumericInputManager.InputModes InputMode, sbyte[] CorrectCode, sbyte[] DefaultCode, bool IsAbleToGuess, NumericInputManager.ExitWindowDelegate ExitWindowCallback)
	{
		LockRoomInteraction = true;

		GameManager.Instance.UIManager.NumericInputManager.Show
		(
			InputMode,
			CorrectCode,
			DefaultCode,
			IsAbleToGuess,
			delegate(bool IsCodeCorrect, sbyte[] EnteredCode)
			{
				// The lock is released before the caller's callback runs, so that callback can
				// open another window that locks again.
				LockRoomInteraction = false;

				if (ExitWindowCallback != null)
				{
					ExitWindowCallback(IsCodeCorrect, EnteredCode);
				}
			}
		);
	}
	protected void ShowTextInput(string Description, string Placeholder, System.Action<string> ExitWindowCallback)
	{
		LockRoomInteraction = true;
		// Unlike the item and numeric windows, the text input and save windows also forbid pausing
		// until they close.
		CanPause = false;

		GameManager.Instance.UIManager.TextInputManager.Show
		(
			Description,
			Placeholder,
			delegate(string Result)
			{
				LockRoomInteraction = false;
				CanPause = true;

				if (ExitWindowCallback != null)
				{
					ExitWindowCallback(Result);
				}
			}
		);
	}
	protected void ShowSaveWindow(Globals.Scenes Location, System.Action<SaveWindowManager.SaveResults> ExitWindowCallback)
	{
		LockRoomInteraction = true;
		CanPause = false;

		GameManager.Instance.UIManager.SaveWindowManager.Show
		(
			Location,
			delegate(SaveWindowManager.SaveResults Result)
			{
				LockRoomInteraction = false;
				CanPause = true;

				if (ExitWindowCallback != null)
				{
					ExitWindowCallback(Result);
				}
			}
		);
	}

	protected void LoadScene(Globals.Scenes Scene)
	{
		LoadScene(Scene, TransitionType.None);
	}
	protected void LoadScene(Globals.Scenes Scene, TransitionType Transition)
	{
		if (Transition == TransitionType.None)
		{
			Globals.LoadScene(Scene);
		}
		else
		{
			// Pausing stays off for the rest of the transition.
			CanPause = false;

			if (DoorAudioClip == null)
			{
				Debug.LogWarning("Trying to play a door sound but there's no audio clip specified.");
			}

			SoundManager.Instance.PlaySound(DoorAudioClip);

			WaitingToLoadScene = true;

			Vector2 ViewportCursorPosition = GameManager.Instance.UIManager.Cursor.ViewportCursorPosition;

			// The blur is centered on the cursor's current viewport position.
			Camera.main.GetComponent<RadialBlur>().SetRadialBlurTransition(ViewportCursorPosition, 0.5f, 1);
			// The scene loads only from the fade's completion callback, not right away.
			GameManager.Instance.UIManager.FadeManager.SetFade(1.0f, Color.black, 1.0f, delegate
			{
				Globals.LoadScene(Scene);
			});
		}
	}

	public bool IsPaused
	{
		get { return _IsPaused; }
	}

	private void InitializePause()
	{
		CanPause = true;
		_IsPaused = false;
	}

	private void ProcessPause()
	{
		if (InputManager.Instance.Pause)
		{
			Pause();
		}
	}

	public void Pause()
	{
		// CanPause is cleared by door transitions and by the text input and save windows.
		if (!CanPause)
		{
			return;
		}

		_IsPaused = true;

		// Saved so the close callback restores exactly the cursor mode that was active before
		// pausing.
		PreviousCursorMode = GameManager.Instance.UIManager.Cursor.CurrentCursorMode;
		GameManager.Instance.UIManager.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Disabled);

		// Turning off TimingManager freezes both its own timers and the GameState timers while
		// paused.
		GameManager.Instance.TimingManager.IsEnabled = false;

		// This is Unity's system cursor, shown for the pause menu and hidden again when it closes.
		Cursor.visible = true;
		GameManager.Instance.UIManager.PauseManager.Show(delegate
		{
			GameManager.Instance.UIManager.Cursor.SetCursorMode(PreviousCursorMode);
			GameManager.Instance.TimingManager.IsEnabled = true;

			Cursor.visible = false;

			// Cleared last, after the cursor and timers are restored.
			_IsPaused = false;
		});
	}
}
