/*
 * Plays scenes end to end through the Player and Do commands of GameTest, checking the cursor,
 * device prompts, the number and text windows, items, videos, room changes and the phone and
 * heater puzzles. Where a scene needs earlier progress, a test sets State before Player.Load.
 * Results are then read through Interaction, Description, Scene, Shown and Showed. Cursor and
 * The<T> return the first active component of a type, so they expect the scene to have one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;

public class PlayTests : GameTest
{
    private static CursorBehaviour Cursor => Driver.Active<CursorBehaviour>().First();

    private static T The<T>() where T : Component => Driver.Active<T>().First();

    [Fact]
    public void CursorFollowsTheMouseGrowsOverAnObjectAndAClickOrEnterActsOnIt()
    {
        Player.Load("Bathroom");
        Do("mouse 600 300");
        // The mouse position is taken as the cursor position exactly.
        Assert.Equal(new Vector2(600, 300), Cursor.CursorPosition);

        Vector3 Towel = Driver.Find<Transform>("TowelIO").position;
        Do("mouse " + Towel.x + " " + Towel.y);
        Wait(0.5f);
        // Resting over the towel for 0.5 s grows the cursor past 1.1 times its scale.
        Assert.True(Cursor.transform.localScale.x > 1.1f);

        Do("click TowelIO");
        Assert.Equal("bano_2", Interaction);
        // Return closes the interaction, and a further Return, with the cursor still over the
        // towel, acts on it again just as the click did.
        Do("key Return");
        Assert.Equal("bano_1", Description);
        Do("key Return");
        Assert.Equal("bano_2", Interaction);
    }

    [Fact]
    public void KeysMoveTheCursorWithinTheMargins()
    {
        Player.Load("Bathroom");
        Do("mouse 300 300", "hold LeftArrow");
        Wait(1);
        Do("release LeftArrow", "hold W");
        Wait(1);
        Do("release W");

        // A second of LeftArrow from (300, 300) and a second of W end at (50, 670), held at the
        // margins on both axes.
        Assert.Equal(new Vector2(50, 670), Cursor.CursorPosition);
    }

    [Fact]
    public void PadStickMovesTheCursorSlowerWithXAndBuzzesOverAnObject()
    {
        Player.Load("Bathroom");
        Do("mouse 300 300", "pad stick 1 0");
        Wait(0.5f);
        Do("pad stick 0 0");
        // Full stick for 0.5 s gives the normal distance; holding X over the same time must cover
        // less than 70% of it.
        float Fast = Cursor.CursorPosition.x - 300;
        Do("pad hold X", "pad stick 1 0");
        Wait(0.5f);
        Do("pad stick 0 0", "pad release X");
        float Slow = Cursor.CursorPosition.x - 300 - Fast;
        Assert.True(Slow < Fast * 0.7f);

        Vector3 Mirror = Driver.Find<Transform>("MirrorIO").position;
        Do("pad stick " + ((Mirror.x - Cursor.CursorPosition.x) > 0 ? "1" : "-1") + " 0");
        // Steers toward the mirror until within 30 on each axis; the 200-frame cap stops the loop
        // if it never gets there.
        for (int i = 0; i < 200 && System.Math.Abs(Cursor.CursorPosition.x - Mirror.x) > 30; i++) Player.Frame();
        Do("pad stick 0 " + ((Mirror.y - Cursor.CursorPosition.y) > 0 ? "1" : "-1"));
        for (int i = 0; i < 200 && System.Math.Abs(Cursor.CursorPosition.y - Mirror.y) > 30; i++) Player.Frame();
        Do("pad stick 0 0");
        // Over the mirror the pad vibrates at 0.5 on both motors, and 0.2 s later it has stopped.
        Assert.Equal((0.5f, 0.5f), GamePad.GetVibration(PlayerIndex.One));
        Wait(0.2f);
        Assert.Equal((0f, 0f), GamePad.GetVibration(PlayerIndex.One));

        Do("pad A");
        Assert.Equal("bano_9", Interaction);
    }

    [Fact]
    public void PromptsAndTheMouseOnlyCursorFollowTheLastDeviceUsed()
    {
        // Organ 2 is set so the clocks in LivingRoom_A can be used.
        State.Organ = 2;
        Player.Load("LivingRoom_A");
        Image Skip = Get<Image>(The<TextBoxManager>(), "SkipButtonImage");
        ControlsUIManager Controls = The<ControlsUIManager>();

        Do("click ClocksIO");
        Assert.Equal("salaa_2", Interaction);
        Assert.Equal(InputManager.InputMethods.Mouse, InputManager.Instance.LastUsedInputMethod);
        Assert.Equal("MouseSprite", Skip.sprite.name);
        Assert.True(Cursor.gameObject.activeSelf);

        // A key press switches prompts to the keyboard and hides the cursor, so no active
        // CursorBehaviour is found.
        Do("key S");
        Assert.Equal("KeyboardSprite", Skip.sprite.name);
        Assert.True(Get<GameObject>(Controls, "KeyboardButtonsGO").activeSelf);
        Assert.False(Object.FindObjectOfType<CursorBehaviour>() != null);

        // A pad press switches to the gamepad and the Xbox prompts, and moving the mouse brings
        // the cursor back.
        Do("pad Y");
        Assert.Equal(InputManager.InputMethods.Gamepad, InputManager.Instance.LastUsedInputMethod);
        Assert.Equal("GamepadXbox", Skip.sprite.name);
        Assert.True(Get<GameObject>(Controls, "GamepadButtonsGO").activeSelf);

        Do("mouse 20 20");
        Assert.True(Cursor.gameObject.activeSelf);
    }

    [Fact]
    public void LegendFollowsTheLastDeviceUsed()
    {
        Player.Load("MainMenu");
        Do("key S");
        // The main menu's legend swaps its sprite on the same key and mouse changes.
        Assert.Equal("KeySprite", Driver.Find<Image>("Group1/Button").sprite.name);
        Do("mouse 10 10");
        Assert.Equal("MouseSprite", Driver.Find<Image>("Group1/Button").sprite.name);
    }

    [Fact]
    public void WithoutXInputThePadIsReadThroughThePlatformsNamedAxes()
    {
        // InputManager reads the setting once, at its Start: run that again.
        void StartInputManager() => typeof(InputManager).GetMethod("InitializeGameController", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(InputManager.Instance, null);
        // With XInput off, the pad is read through named axes: the DPad axis drives the UI's
        // horizontal value and the right trigger axis drives the inventory.
        GameManager.Instance.GameSettings.Data.EnableXInput = false;
        StartInputManager();
        Player.Load("Bathroom");

        Do("axis Gamepad DPad X Linux 1");
        Assert.Equal(1f, InputManager.Instance.UIHorizontal);
        Do("axis Gamepad DPad X Linux 0", "axis Gamepad Right Trigger Linux 1");
        Assert.Equal(1f, InputManager.Instance.ShowInventory);
        Do("axis Gamepad Right Trigger Linux 0");

        // Turns XInput back on and reruns the setup so the shared InputManager reads it again.
        GameManager.Instance.GameSettings.Data.EnableXInput = true;
        StartInputManager();
    }

    [Fact]
    public void SpaceOrTheLeftTriggerFadesAndLowersTheTextBox()
    {
        Player.Load("Bathroom");
        TextBoxManager Box = The<TextBoxManager>();
        float Default = Box.GetComponent<RectTransform>().anchoredPosition.y;

        // Holding Space hides the box and lowers it 50 below its default; the left trigger instead
        // sets alpha to 1 minus its value, 0.5 at half pull and 1 when released.
        Do("hold Space");
        Assert.Equal(0f, Box.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(Default - 50, Box.GetComponent<RectTransform>().anchoredPosition.y);
        Do("release Space", "pad trigger left 0.5");
        Assert.Equal(0.5f, Box.GetComponent<CanvasGroup>().alpha);
        Do("pad trigger left 0");
        Assert.Equal(1f, Box.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void HoldingIOrTheRightTriggerShowsTheItemsHeld()
    {
        // These states make the list read TestTubeFilled for TestTube 2 and BeakerBloodAndResin
        // for Beaker 1 with BeakerContents 3.
        State.Battery1 = 1;
        State.Lighter = 1;
        State.TestTube = 2;
        State.Beaker = 1;
        State.BeakerContents = 3;
        Player.Load("Bathroom");

        Do("hold I");
        Assert.True(Showed("inventory: Battery, Lighter, TestTubeFilled, BeakerBloodAndResin"));
        Do("release I");
        Assert.True(Showed("inventory: hidden"));
        Do("pad trigger right 1");
        // The right trigger shows the same list again, so it appears twice in the log.
        Assert.Equal(2, Player.Output.Count(l => l == "inventory: Battery, Lighter, TestTubeFilled, BeakerBloodAndResin"));
        Do("pad trigger right 0");
    }

    [Fact]
    public void GettingAnItemShowsItAfterASecondAndHandsControlBack()
    {
        Player.Load("Entrance");
        Do("click VaseIO", "key Return");
        Assert.True(Showed("sound: GetItemAudioClip"));
        Wait(0.3f);
        Assert.True(Showed("GetItemManager open"));
        // A Return in the first second does not close the item window.
        Do("key Return");
        Assert.False(Showed("GetItemManager closed"));

        Wait(1);
        Assert.Equal("item_Key", Shown("_GetItemManager/DescriptionText"));
        ItemRenderer Renderer = The<ItemRenderer>();
        Transform Mesh = Get<GameObject>(Renderer, "CurrentMesh").transform;
        float Turned = Mesh.eulerAngles.y;
        Wait(0.5f);
        // The item mesh turns 45 degrees in 0.5 s.
        Assert.Equal(Turned + 45, Mesh.eulerAngles.y, 0);

        Do("key Return");
        Wait(0.3f);
        Assert.True(Showed("GetItemManager closed"));
        // Closing gives the Bedroom1 key and returns to the entrance's description.
        Assert.Equal(1, State.Bedroom1Key);
        Assert.Equal("entrada_1", Description);
    }

    [Fact]
    public void RightCodeClosesTheWindowAtOnceWhereGuessingIsAllowed()
    {
        // Document 1 lets the right code close the window without a confirm.
        State.Document = 1;
        Player.Load("Office");
        Do("click JewelryBoxIO");
        Wait(0.3f);
        Assert.True(Showed("NumericInputManager open"));
        Assert.Equal("0", Shown("NumberTexts3"));

        // The keys set the digits to 1, 9, 5 and then, with the last DownArrow, 6; the window
        // closes on that key.
        Do("key UpArrow", "key RightArrow", "key DownArrow", "key RightArrow", "key UpArrow", "key UpArrow", "key UpArrow", "key UpArrow", "key UpArrow", "key RightArrow", "key DownArrow", "key DownArrow", "key DownArrow");
        Do("key DownArrow");
        Wait(0.3f);

        Assert.True(Showed("NumericInputManager closed"));
        Assert.Equal("despacho_5", Interaction);
        Wait(1.2f);
        Do("key Return");
        Wait(0.3f);
        // The two Returns after the reply lead to Battery2 being given.
        Do("key Return");
        Assert.Equal(1, State.Battery2);
    }

    [Fact]
    public void CancelReportsTheDigitsAsNotRight()
    {
        Player.Load("Office");
        Do("click JewelryBoxIO");
        Wait(0.3f);
        // The same digits as above, 1, 9, 5 and 6, but without Document the window stays open.
        Do("pointer Up0", "pointer Down1", "pointer Up2", "pointer Up2", "pointer Up2", "pointer Up2", "pointer Up2", "pointer Down3", "pointer Down3", "pointer Down3", "pointer Down3");
        Assert.Equal("6", Shown("NumberTexts3"));
        Wait(0.3f);
        Assert.False(Showed("NumericInputManager closed"));

        // B cancels and reports despacho_4, and no battery is given.
        Do("pad B");
        Wait(0.3f);
        Assert.Equal("despacho_4", Interaction);
        Assert.Equal(0, State.Battery2);
    }

    [Fact]
    public void DigitsWrapByModeAndTheSelectionWraps()
    {
        // Organ 2 is set so the clocks can be used.
        State.Organ = 2;
        Player.Load("LivingRoom_A");
        Do("click ClocksIO", "key Return");
        Wait(0.3f);
        // Each slot wraps in its own range: slot 0 alternates 0, 1, 0, and slot 2 going down from
        // its start shows 5.
        Do("pointer Up0", "pointer Up1", "pointer Up1");
        Assert.Equal("0", Shown("NumberTexts0"));
        Assert.Equal("2", Shown("NumberTexts1"));
        Do("pointer Up1", "pointer Up0");
        Assert.Equal("1", Shown("NumberTexts0"));
        Assert.Equal("1", Shown("NumberTexts1"));
        Do("pointer Down2");
        Assert.Equal("5", Shown("NumberTexts2"));
        // The two RightArrows wrap the selection round so that UpArrow changes slot 0 again, from
        // 1 back to 0.
        Do("key RightArrow", "key RightArrow", "key UpArrow");
        Assert.Equal("0", Shown("NumberTexts0"));
        Do("pad B");
        Wait(0.3f);
        Assert.Equal("salaa_8", Interaction);

        Do("key Return");
        Player.Load("LaundryRoom");
        Do("click WaterHeaterIO", "key Return");
        Wait(0.3f);
        // On the water heater, slot 0 wraps between 2 and 8 both ways.
        Do("pointer Down0");
        Assert.Equal("8", Shown("NumberTexts0"));
        Do("pointer Up0");
        Assert.Equal("2", Shown("NumberTexts0"));
        Do("pad B");
    }

    [Fact]
    public void TypedTextReachesTheRoomOnEnter()
    {
        Player.Load("Office_A");
        Do("click ComputerIO");
        Wait(0.3f);
        Assert.True(Showed("TextInputManager open"));
        Assert.Equal("despachoa_6", Shown("_TextInputManager/DescriptionText"));

        // Typed characters show in the field, and Return hands the text to the room, which sets
        // CapsulesSeen.
        Do("type PassWord");
        Assert.Equal("PassWord", Shown("TextInputField/Text"));
        Do("key Return");
        Wait(0.3f);

        Assert.Equal(1, State.CapsulesSeen);
        Assert.Equal("despachoa_2", Description);
    }

    [Fact]
    public void DoorPlaysItsSoundBlursFadesToBlackAndLoadsTheNextRoom()
    {
        Player.Load("Bedroom2");
        Do("click CorridorDoorIO");
        Assert.True(Showed("sound: DoorAudioClip"));
        Wait(0.4f);
        // 0.4 s after the click the radial blur and the black fade are partway, and the next room
        // loads by 1.1 s.
        Material Blur = Get<Material>(Camera.main.GetComponent<RadialBlur>(), "EffectMaterial");
        Assert.InRange(Blur.GetFloat("_Strength"), 0.1f, 0.4f);
        Assert.InRange(Blur.GetFloat("_CenterX"), 0.01f, 0.99f);
        Image Fade = Get<FadeManager>(GameManager.Instance.UIManager, "_FadeManager").GetComponent<Image>();
        Assert.InRange(Fade.color.a, 0.3f, 0.9f);

        Wait(0.7f);
        Assert.Equal("Corridor", Scene);
    }

    [Fact]
    public void TheTvPlaysItsVideoAndGoesOnToTheOtherBedroom()
    {
        // Both batteries let the remote work; once the video ends, Battery1 goes from 1 to 2.
        State.Battery1 = 1;
        State.Battery2 = 1;
        Player.Load("LivingRoom");
        Do("click TVRemoteIO");
        Assert.Equal("sala_7", Interaction);
        Do("key Return");

        Assert.True(Showed("video: EnterDimensionVideoClip"));
        Assert.Equal("VideoPlayer", Scene);
        Wait(2.1f);
        Assert.Equal("Bedroom2_A", Scene);
        Assert.Equal(2, State.Battery1);
    }

    [Fact]
    public void TheIslandPlaysItsVideoOnceAndTheKitchenOpens()
    {
        Player.Load("Kitchen_A");
        // The island's video plays on entry; after it the kitchen is back, with IslandSeen set.
        Assert.Equal("cocinaa_1", Interaction);
        Do("key Return");
        Assert.True(Showed("video: SymbolVideoClip"));
        Wait(2.2f);

        Assert.Equal("Kitchen_A", Scene);
        Assert.Equal(1, State.IslandSeen);
        Assert.Equal("cocinaa_2", Description);
    }

    [Fact]
    public void PhoneDialsWithATonePerColumnAndANumberThatIsNotSpecialIsBusy()
    {
        Player.Load("Phone");
        Do("click ButtonsIO2");
        // ButtonsIO2 plays ButtonAudioClip at pitch 0.75.
        Assert.Equal(0.75f, SoundManager.Instance.FindPlayingClipInSoundAudioSources(Get<AudioClip>(The<Phone_Room>(), "ButtonAudioClip")).pitch);
        Do("click ButtonsIO10", "click ButtonsIO11", "click ButtonsIO9", "click ButtonsIO0", "click ButtonsIO4");
        // The description shows the keys as pressed: ButtonsIO2, 10, 11, 9, 0 and 4 read 2*#904.
        Assert.Equal("phone_1\n\nphone_2 2*#904", Description);

        // ButtonsIO5 completes a number that is not special: a busy signal, phone_4 after 1.1 s,
        // and Return clears the typed digits.
        Do("click ButtonsIO5");
        Assert.True(Showed("sound: BusySignalAudioClip"));
        Wait(1.1f);
        Assert.Equal("phone_4", Interaction);
        Do("key Return");
        Assert.Equal("phone_1\n\nphone_2 ", Description);
    }

    [Fact]
    public void HeaterSetsTheWaterThatMovesADegreeASecondAndTheSinkReadsIt()
    {
        Player.Load("LaundryRoom");
        Do("click WaterHeaterIO");
        Assert.Equal("laundry_room_3", Interaction);
        Do("key Return");
        Wait(0.3f);
        // The tens slot starts at 2; two Ups on slot 1 set 22.
        Assert.Equal("2", Shown("NumberTexts0"));
        Do("pointer Up1", "pointer Up1", "pad B");
        Wait(0.3f);
        // The reply gives the setting and then the water in C and F: 22 C is 71.6 F, shown as 72,
        // and 20 C is 68 F.
        Assert.Equal("laundry_room_4 22 C (72 F), 20 C (68 F)", Interaction);

        Wait(1);
        // Near 21 after 1 s and exactly 22 after 2.2 s: the water moves a degree a second and
        // stops at the setting.
        Assert.InRange(State.CurrentTemperature, 20.8f, 21.2f);
        Wait(1.2f);
        Assert.Equal(22f, State.CurrentTemperature);

        // With Pliers 2 and Lockpick 1, the sink gives bano_15 bano_16 after the water change.
        State.Pliers = 2;
        State.Lockpick = 1;
        Player.Load("Bathroom");
        Do("click SinkIO");
        Assert.Equal("bano_15 bano_16", Interaction);
    }

    [Fact]
    public void IntroLeadsToTheBedroom()
    {
        Player.Load("Intro");
        // After 1.1 s the intro's first line is shown.
        Wait(1.1f);
        Assert.Equal("intro_1", Interaction);
        Do("key Return", "key Return", "key Return");
        Wait(1.1f);
        Do("key Return", "key Return", "key Return");
        Assert.Equal("intro_7", Interaction);
        Do("key Return");
        Assert.Equal("Bedroom2", Scene);
    }

    [Fact]
    public void AfterTheScareTheCorridorEndsTheDemoAndGoesBackToTheMenu()
    {
        // Pliers 1 lets the Bedroom1 door play the jump scare, and after it Bedroom1Scare is 1 and
        // the Corridor is loaded.
        State.Pliers = 1;
        Player.Load("Bedroom1");
        Do("click CorridorDoorIO");
        Assert.True(Showed("sound: JumpScareAudioClip"));
        Assert.True(Driver.Find<Image>("JumpScareBGImage").gameObject.activeSelf);
        Wait(2);
        Assert.Equal("Corridor", Scene);
        Assert.Equal(1, State.Bedroom1Scare);

        Assert.Equal("pasillo_1", Interaction);
        Do("key Return");
        Assert.True(Showed("sound: DoorHitsAudioClip"));
        Wait(1.6f);
        Do("key Return");
        // The second step of the scare sets Bedroom1Scare to 2 and selects the demo's back-to-menu
        // button, which returns to MainMenu.
        Assert.Equal(2, State.Bedroom1Scare);
        Assert.Equal("BackToMenuButton", Selected);
        Do("button DemoManager.BackToMenuButtonClick");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void CallingThePoliceReachesTheAchievementService()
    {
        Player.Load("Phone");
        Achievements.CalledThePolice();
        // The achievement reaches the platform service as the last name it received.
        Assert.Equal("CalledThePolice", PlatformAchievements.Received.Last());
    }
}
