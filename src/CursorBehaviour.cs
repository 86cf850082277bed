/*
 * Moves an on-screen UI cursor, tracks what it is hovering and tells callers whether that hovered
 * object was just used. Each frame Update moves it to the mouse position or by the
 * gamepad/keyboard axis. It then raycasts from the cursor to find the hovered 2D collider and
 * eases the cursor's scale toward the hover or idle size. Rooms call CheckInteraction once per
 * object; the interact input is read once per frame and shared by all of those calls. The cursor
 * mode decides whether the object is active, and a handler subscribed in Start shows or hides it
 * when the input method changes.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class CursorBehaviour : MonoBehaviour
{
	public enum CursorModes
	{
		Disabled,
		Enabled,
		EnabledOnlyWhenUsingMouse
	}

	[SerializeField]
	private CursorConfig Config;

	private RectTransform CursorRectTransform;

	private Collider2D CurrentHoveredCollider;
	private bool InteractionResult;
	private float NewCursorScale;

	/// <summary>
	/// Size one, so only the first raycast hit is kept and compared.
	/// </summary>
	private RaycastHit2D[] CollisionHits = new RaycastHit2D[1];

	private float CursorSpeed;
	private float CursorAxisMagnitude;

	public Vector2 CursorPosition
	{
		get { return CursorRectTransform.position; }
	}
	public Vector2 ViewportCursorPosition
	{
		// Divides screen pixels by the screen size, so on a 1920-wide screen x 960 gives 0.5;
		// rooms use it to center the door transition blur.
		get { return new Vector2(CursorRectTransform.position.x / Screen.width, CursorRectTransform.position.y / Screen.height); }
	}

	/// <summary>
	/// Starts at a frame number Time.frameCount cannot have, so the first CheckInteraction call
	/// always reads the input.
	/// </summary>
	private int LastInteractionCheckFrame = -1234;

	private void Awake()
	{
		CursorRectTransform = GetComponent<RectTransform>();
	}

	private void Start()
	{
		InitializeCursorMode();
		InitializeScale();
	}

	private void OnDestroy()
	{
		DestroyCursor();
	}

	private void Update()
	{
		if (InputManager.Instance.LastUsedInputMethod == InputManager.InputMethods.Mouse)
		{
			ProcessMouseInput();
		}
		else
		{
			ProcessGamepadKeyboardInput();
		}

		ProcessHover();
		ProcessScale();
	}

	private void ProcessMouseInput()
	{
		//Cursor mode isn't checked because in this mode only the mouse can unhide it.
		CursorRectTransform.position = InputManager.Instance.MousePosition;
	}
	private void ProcessGamepadKeyboardInput()
	{
		Vector2 Axis = InputManager.Instance.CursorAxis;
		// Keeps the stick direction but remaps its magnitude through the curve, so a half-pushed
		// stick moves at whatever factor the curve gives at 0.5.
		Axis = Axis.normalized * Config.MovementCurve.Evaluate(Axis.magnitude);

		ProcessSpeed();

		Vector2 OldCursorPosition = CursorRectTransform.anchoredPosition;
		// Moves in anchored units; the clamp below keeps the cursor inside the reference
		// resolution minus the margin on every side.
		Vector2 NewCursorPosition = OldCursorPosition + (Axis * CursorSpeed * Time.deltaTime);

		NewCursorPosition = new Vector2
		(
			Mathf.Clamp(NewCursorPosition.x, Config.ScreenMargins, Globals.ReferenceResolutionX - Config.ScreenMargins),
			Mathf.Clamp(NewCursorPosition.y, Config.ScreenMargins, Globals.ReferenceResolutionY - Config.ScreenMargins)
		);

		CursorRectTransform.anchoredPosition = NewCursorPosition;
	}

	private void ProcessHover()
	{
		Vector2 CursorCanvasPosition;
		// Converts the screen position to the cursor's local space and back to world space, so the
		// ray starts at the cursor's world position under the canvas camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(CursorRectTransform, CursorPosition, GameManager.Instance.GameCanvas.worldCamera, out CursorCanvasPosition);
		CursorCanvasPosition = CursorRectTransform.TransformPoint(CursorCanvasPosition);

		Vector3 CursorCanvasPosition3 = new Vector3(CursorCanvasPosition.x, CursorCanvasPosition.y, -10);

		// The ray starts at z -10 and points along +z through the 2D colliders under the cursor.
		if (Physics2D.GetRayIntersectionNonAlloc(new Ray(CursorCanvasPosition3, Vector3.forward), CollisionHits) > 0)
		{
			// Moving straight from one collider to another also counts as new, so the grow scale
			// and the vibration are set again.
			if (CurrentHoveredCollider != CollisionHits[0].collider)
			{
				NewCursorScale = Config.MinMaxScale.y;
				CurrentHoveredCollider = CollisionHits[0].collider;

				// Once per new collider
				InputManager.Instance.SetTimedVibration(0.125f);
			}
		}
		else
		{
			// The target scale is reset only when the cursor leaves a collider, not on every empty
			// frame.
			if (CurrentHoveredCollider != null)
			{
				NewCursorScale = Config.MinMaxScale.x;
				CurrentHoveredCollider = null;
			}
		}
	}
	public bool CheckInteraction(InteractableObject Object)
	{
		// Caching per frame means every object that asks in the same frame sees the same input
		// value.
		if (Time.frameCount != LastInteractionCheckFrame)
		{
			LastInteractionCheckFrame = Time.frameCount;
			InteractionResult = InputManager.Instance.Interact;
		}

		if (InteractionResult)
		{
			if (CurrentHoveredCollider != null)
			{
				// Only the InteractableObject on the hovered collider gets true; every other
				// object gets false.
				if (Object == CurrentHoveredCollider.GetComponent<InteractableObject>())
				{
					return true;
				}
			}
		}

		return false;
	}

	private void InitializeScale()
	{
		NewCursorScale = Config.MinMaxScale.x;
	}
	private void ProcessScale()
	{
		// Vector3.Lerp clamps its factor, so if ScaleAcceleration times deltaTime exceeds 1 the
		// scale jumps straight to the target.
		CursorRectTransform.localScale = Vector3.Lerp(CursorRectTransform.localScale, new Vector3(NewCursorScale, NewCursorScale, NewCursorScale), Config.ScaleAcceleration * Time.deltaTime);
	}

	private void ProcessSpeed()
	{
		float NewSpeed = InputManager.Instance.SlowDownCursor ? Config.SlowdownSpeed : Config.MovementSpeed;

		// Holding the slow-down input eases CursorSpeed toward SlowdownSpeed, and releasing it
		// eases it back toward MovementSpeed.
		CursorSpeed = Mathf.Lerp(CursorSpeed, NewSpeed, Config.SlowdownAcceleration * Time.deltaTime);
	}
	private Vector2 GetAcceleratedAxis()
	{
		Vector2 Axis = InputManager.Instance.CursorAxis;
		CursorAxisMagnitude = Mathf.Lerp(CursorAxisMagnitude, Axis.magnitude, Config.MovementAcceleration * Time.deltaTime);

		return Axis.normalized * CursorAxisMagnitude;
	}

	private CursorModes _CurrentCursorMode;
	public CursorModes CurrentCursorMode
	{
		get { return _CurrentCursorMode; }
	}

	private void InitializeCursorMode()
	{
		_CurrentCursorMode = CursorModes.Enabled;

		InputManager.Instance.OnInputMethodChange += OnInputMethodChange;
	}
	private void DestroyCursor()
	{
		// If the InputManager is already gone at teardown, there is no event left to unsubscribe
		// from.
		if (InputManager.HasBeenDestroyed)
		{
			return;
		}

		InputManager.Instance.OnInputMethodChange -= OnInputMethodChange;
	}

	public void SetCursorMode(CursorModes Mode)
	{
		// Setting the current mode again changes nothing, so the object's active state is left
		// alone.
		if (_CurrentCursorMode == Mode)
		{
			return;
		}

		_CurrentCursorMode = Mode;

		switch (Mode)
		{
			case CursorModes.Disabled:
				{
					// Deactivating stops Update, hover and scale, but the input-method handler
					// stays subscribed and can reactivate the cursor in the mouse-only mode.
					gameObject.SetActive(false);

					break;
				}
			case CursorModes.Enabled:
				{
					gameObject.SetActive(true);

					break;
				}
			case CursorModes.EnabledOnlyWhenUsingMouse:
				{
					if (InputManager.Instance.LastUsedInputMethod == InputManager.InputMethods.Mouse)
					{
						gameObject.SetActive(true);
					}
					else
					{
						gameObject.SetActive(false);
					}

					break;
				}
		}
	}

	// The cursor mode has been set to only show up when using the mouse.
	// We need to show or hide it when the input method changes.
	private void OnInputMethodChange(InputManager.InputMethods InputMethod)
	{
		if (_CurrentCursorMode != CursorModes.EnabledOnlyWhenUsingMouse)
		{
			return;
		}

		if (InputMethod == InputManager.InputMethods.Mouse)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
