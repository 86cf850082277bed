/*
 * Confirmation window for leaving the game. Awake makes it ignore input. Show, only when the base
 * Initialize succeeds, stores a callback, makes the window interactable and selects the default
 * button. Hide makes it inert again, and the stored callback runs from OnHidden once hiding
 * finishes. Confirm quits through Globals.ExitGame, and Cancel only hides the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitWindowManager : WindowManager
{
	[SerializeField]
	private Button DefaultSelection;

	private CanvasGroup WindowCanvasGroup;
	private System.Action ExitWindowCallback;

	protected override void Awake()
	{
		base.Awake();

		WindowCanvasGroup = GetComponent<CanvasGroup>();

		SetInteractable(false);
	}

	public void Show(System.Action ExitWindowCallback)
	{
		if (Initialize() == false)
		{
			return;
		}

		this.ExitWindowCallback = ExitWindowCallback;

		SetInteractable(true);

		DefaultSelection.Select();
	}

	protected override bool Hide()
	{
		if (base.Hide() == false)
		{
			return false;
		}

		SetInteractable(false);

		return true;
	}

	protected override void OnHidden()
	{
		base.OnHidden();

		if (ExitWindowCallback != null)
		{
			ExitWindowCallback();
		}
	}

	public virtual void ConfirmButtonClick()
	{
		Globals.ExitGame();
	}
	public virtual void CancelButtonClick()
	{
		Hide();
	}

	private void SetInteractable(bool Value)
	{
		WindowCanvasGroup.blocksRaycasts = Value;
		WindowCanvasGroup.interactable = Value;
	}
}
