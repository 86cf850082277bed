using System;
using UnityEngine;
using UnityEngine.UI;

// Dynamic legend of buttons present in a menu
// Allows to reutilize the button graphics and change the text when necessary
// The user can also navigate with a gamepad and press the buttons from there
[RequireComponent(typeof(RectTransform))]
public class NavigationLegend : MonoBehaviour
{
    /// <summary>
    /// Editor-set entry for one prompt; the PS4 sprite is never read here, and any unknown input
    /// method falls back to ButtonSprite.
    /// </summary>
    [Serializable]
    public struct NavigationLegendItems
    {
        public Sprite ButtonSprite; // Sprite for the gamepad buttons (xbox controller)
        public Sprite PS4ButtonSprite; // Sprite for the gamepad buttons (PS4 controller)
        public Sprite KeySprite; // Sprite for the keyboard buttons
        public Sprite MouseSprite; // Sprite for the mouse buttons
        public string TextID; // Localized text to be shown next to the sprite
        public bool Clickable; // Whether the icon can be clicked by mouse or gamepad
        public Button.ButtonClickedEvent Event; // Event to be executed when one of the buttons is pressed
    }

    public struct NavigationInstancedElements
    {
        // Group
        public GameObject ElementGroupGameObject;
        public HorizontalLayoutGroup ElementGroupHorizontalLayout;
        public Button ElementGroupButton;
        // Image
        public GameObject ElementImageGameObject;
        public Image ElementImage;
        public LayoutElement ElementImageLayout;
        // Space
        public GameObject ElementSpaceGameObject;
        public LayoutElement ElementSpaceLayout;
        // Text
        public GameObject ElementTextGameObject;
        public Text ElementText;
        // Group space
        public GameObject ElementGroupSpaceGameObject;
        public LayoutElement ElementGroupSpaceLayout;
    }

    public bool IsInitialized { get; private set; }

    [SerializeField]
    private UIStyles Style;

    [Header("Items")]
    public NavigationLegendItems[] LegendItems;
    public NavigationInstancedElements[] NavElements;

    private void OnDestroy()
    {
        // Both unsubscriptions are guarded, since either manager may be destroyed first during
        // shutdown.
        if (!GameManager.HasBeenDestroyed)
        {
            GameManager.Instance.LocalizationManager.LanguageChanged -= Localization_LanguageChanged;
        }

        if (!InputManager.HasBeenDestroyed)
        {
            InputManager.Instance.OnInputMethodChange -= InputMethodChanged;
        }
    }

    private void Start()
    {
        Initialize(); // Initialize the script
    }

    // Initializes the script
    public void Initialize()
    {
        // Guard so another script can call Initialize before Start without building the elements
        // twice or subscribing twice.
        if (IsInitialized)
        {
            return;
        }

        // Subscribe to the language changed event
        GameManager.Instance.LocalizationManager.LanguageChanged += Localization_LanguageChanged;
        // Subscribe to the input method changed event
        InputManager.Instance.OnInputMethodChange += InputMethodChanged;       

        RectTransform Rect = GetComponent<RectTransform>();
        // The width of zero is set here, with the horizontal layout working out the children's
        // sizes inside it.
        Rect.sizeDelta = new Vector2(0, Style.IconSize); // Set the correct height, keep width from editing

        // Add a horizontal group component for automatic layout
        HorizontalLayoutGroup LegendLayout = gameObject.AddComponent<HorizontalLayoutGroup>();
        LegendLayout.childAlignment = TextAnchor.MiddleCenter;
        LegendLayout.childForceExpandHeight = LegendLayout.childForceExpandWidth = false;
        // Items sit SpaceAfterText apart, while inside each item the icon and text sit
        // SpaceAfterIcon apart.
        LegendLayout.spacing = Style.SpaceAfterText;

        // NavElements follows LegendItems one to one; replacing LegendItems after initialization
        // without rebuilding breaks UpdateTexts and InputMethodChanged.
        NavElements = new NavigationInstancedElements[LegendItems.Length];

        // Generate new UI elements
        for (int i = 0; i < LegendItems.Length; i++)
        {
            // - Group -

            // Create a new game object as the root of the group
            NavElements[i].ElementGroupGameObject = new GameObject("Group" + i);
            NavElements[i].ElementGroupGameObject.transform.SetParent(transform, false); // Set as a child
            // Add a horizontal layout
            NavElements[i].ElementGroupHorizontalLayout = NavElements[i].ElementGroupGameObject.AddComponent<HorizontalLayoutGroup>();
            NavElements[i].ElementGroupHorizontalLayout.childAlignment = TextAnchor.MiddleCenter;
            NavElements[i].ElementGroupHorizontalLayout.childForceExpandWidth = NavElements[i].ElementGroupHorizontalLayout.childForceExpandHeight = false;
            NavElements[i].ElementGroupHorizontalLayout.padding.left = NavElements[i].ElementGroupHorizontalLayout.padding.right = 10; // Padding at the edges
            NavElements[i].ElementGroupHorizontalLayout.spacing = Style.SpaceAfterIcon; // Add the required spacing between this element and the next element
            
            // Is the group clickable?
            if (LegendItems[i].Clickable)
            {
                // Add a button component to the root
                NavElements[i].ElementGroupButton = NavElements[i].ElementGroupGameObject.AddComponent<Button>();
                // Navigation is turned off so legend buttons never take gamepad focus from menu
                // items; they respond only to clicks or their own event.
                NavElements[i].ElementGroupButton.transition = Selectable.Transition.None; // No transition for the button
                // Set the button navigation to none
                Navigation ButtonNavigation;
                ButtonNavigation = new Navigation();
                ButtonNavigation.mode = Navigation.Mode.None;
                NavElements[i].ElementGroupButton.navigation = ButtonNavigation;
                // Assign the click event
                NavElements[i].ElementGroupButton.onClick = LegendItems[i].Event;
            }
            
            // - Image -

            // Create a new game object as a child of the group
            NavElements[i].ElementImageGameObject = new GameObject("Button");
            NavElements[i].ElementImageGameObject.transform.SetParent(NavElements[i].ElementGroupGameObject.transform, false); // Set as a child
            // Add an image component
            NavElements[i].ElementImage = NavElements[i].ElementImageGameObject.AddComponent<Image>();
            NavElements[i].ElementImage.sprite = GetSprite(i); // The image shown depends on the last input method used by the user
            NavElements[i].ElementImage.raycastTarget = LegendItems[i].Clickable; // Raycasts only when the group is a button
            NavElements[i].ElementImage.preserveAspect = true; // Image is not deformed
            // Add a layout element component
            NavElements[i].ElementImageLayout = NavElements[i].ElementImageGameObject.AddComponent<LayoutElement>();
            // Set the width and height
            NavElements[i].ElementImageLayout.preferredWidth = Style.IconSize;
            NavElements[i].ElementImageLayout.preferredHeight = Style.IconSize;
            
            // - Text -

            // Create a new game object as a child of the group
            NavElements[i].ElementTextGameObject = new GameObject("Text");
            NavElements[i].ElementTextGameObject.transform.SetParent(NavElements[i].ElementGroupGameObject.transform, false); // Set as a child
            // Add a text component
            NavElements[i].ElementText = NavElements[i].ElementTextGameObject.AddComponent<Text>();
            NavElements[i].ElementText.color = Color.white;
            NavElements[i].ElementText.fontSize = Style.TextSize;
            NavElements[i].ElementText.font = Style.TextFont;
            NavElements[i].ElementText.alignment = TextAnchor.MiddleLeft;
            NavElements[i].ElementText.raycastTarget = LegendItems[i].Clickable; // Raycasts only when the group is a button
            NavElements[i].ElementText.supportRichText = false; //Allow the use of < > brackets without it being interpreted as bold, italic, color, etc
        }

        // Texts come after all elements are built, because UpdateTexts indexes every NavElements
        // entry.
        UpdateTexts(); // Update the element texts

        // Set last, so a failure during building leaves the legend marked as not initialized.
        IsInitialized = true;
    }

    private void Localization_LanguageChanged(LocalizationManager.Languages Language)
    {
        UpdateTexts();
    }

    // Updates all the legend texts based on the current LegendItems
    public void UpdateTexts()
    {
        // Update the text of all the elements
        for (int i = 0; i < LegendItems.Length; i++)
        {
            NavElements[i].ElementText.text = GameManager.Instance.LocalizationManager.GetText(LegendItems[i].TextID);
        }
    }

    // Returns the correct sprite based on the last input method type
    Sprite GetSprite(int NavIndex)
    {
        return GetSprite(NavIndex, InputManager.Instance.LastUsedInputMethod);
    }
    Sprite GetSprite(int NavIndex, InputManager.InputMethods InputMethod)
    {
        Sprite ReturnSprite;
        switch (InputMethod)
        {
            case InputManager.InputMethods.Gamepad:
            default:
                ReturnSprite = LegendItems[NavIndex].ButtonSprite;
                break;
            case InputManager.InputMethods.Keyboard:
                ReturnSprite = LegendItems[NavIndex].KeySprite;
                break;
            case InputManager.InputMethods.Mouse:
                ReturnSprite = LegendItems[NavIndex].MouseSprite;
                break;
        }

        return ReturnSprite;
    }

    // Changes the image source of all the instanced prefabs to the new input sources
    private void InputMethodChanged(InputManager.InputMethods InputMethod)
    {
        // Change all the sprites
        for (int i = 0; i < LegendItems.Length; i++)
        {
            NavElements[i].ElementImage.sprite = GetSprite(i, InputMethod);
        }
    }
}
