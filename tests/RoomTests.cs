/*
 * Drives each game room through the GameTest helpers. A test sets the State flags a room checks,
 * loads the room, then clicks objects and presses keys, asserting the text shown, the flags
 * changed and the scene reached. The four private helpers share one pattern: a click opens an
 * interaction whose text is read from Interaction, and a Return key press closes it before the
 * next click. Take and Leave add fixed waits so that the item panel or the next scene is in place
 * before it is read. Every test leaves its room through at least one exit and checks the scene
 * reached.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Each room walked: its description, what an object says, an item it gives with its flag, and its
/// exits, taken and refused, under their conditions.
/// </summary>
public class RoomTests : GameTest
{
    /// <summary>
    /// Loads the room directly, without walking there, and checks its description right after
    /// loading, so any State flags a test needs must be set before this call.
    /// </summary>
    private static void Enter(string Room, string ItsDescription)
    {
        Player.Load(Room);
        Assert.Equal(ItsDescription, Description);
    }

    private static void Look(string Object, string Says)
    {
        Do("click " + Object);
        Assert.Equal(Says, Interaction);
        Do("key Return");
    }

    /// <summary>
    /// After the interaction closes, waits 1.3 seconds before reading the item panel, whose text is
    /// "item_" plus the item name, for example "item_Battery"; a second Return closes the panel,
    /// and a 0.3-second wait follows before the next step.
    /// </summary>
    private static void Take(string Object, string Says, string Item)
    {
        Do("click " + Object);
        Assert.Equal(Says, Interaction);
        Do("key Return");
        Wait(1.3f);
        Assert.Equal("item_" + Item, Shown("_GetItemManager/DescriptionText"));
        Do("key Return");
        Wait(0.3f);
    }

    /// <summary>
    /// The 1.2-second wait lets the scene change finish before Scene is compared.
    /// </summary>
    private static void Leave(string Object, string Room)
    {
        Do("click " + Object);
        Wait(1.2f);
        Assert.Equal(Room, Scene);
    }

    [Fact]
    public void Bedroom2()
    {
        // With the drawers key already held, the drawers give the battery.
        State.Bedroom2DrawersKey = 1;
        Enter("Bedroom2", "dorm2_1");
        Look("NoteIO", "dorm2_6");
        // Reading the note sets Note to 1 and switches the room description from dorm2_1 to
        // dorm2_2.
        Assert.Equal(1, State.Note);
        Assert.Equal("dorm2_2", Description);
        Take("DrawersIO", "dorm2_8", "Battery");
        Assert.Equal(1, State.Battery1);
        Look("BathroomIO", "dorm2_12");
        Leave("CorridorDoorIO", "Corridor");
    }

    [Fact]
    public void Bedroom1()
    {
        Enter("Bedroom1", "dorm1_1");
        Look("GamesIO", "dorm1_2");
        Take("DrawersIO", "dorm1_3", "Pliers");
        Assert.Equal(1, State.Pliers);
        // Once Pliers is 1, the same drawers answer with dorm1_4 rather than the line that gave
        // the item.
        Look("DrawersIO", "dorm1_4");
        // Exits by hand with a 2-second wait instead of Leave's 1.2 seconds.
        Do("click CorridorDoorIO");
        Wait(2);
        Assert.Equal("Corridor", Scene);
    }

    [Fact]
    public void Bathroom()
    {
        State.Sweater = 1;
        Enter("Bathroom", "bano_1");
        Look("MirrorIO", "bano_9");
        Take("WCIO", "bano_11", "Key");
        Assert.Equal(1, State.WaterValveKey);
        Look("WCIO", "bano_12");
        Leave("Bedroom2IO", "Bedroom2");
    }

    [Fact]
    public void Corridor()
    {
        Enter("Corridor", "pasillo_3");
        Look("PictureIO", "pasillo_4");
        // Without Bedroom1Key the door gives only the puerta_c line; with it set to 1, the same
        // click moves to Bedroom1 and the key goes to 2.
        Look("Bedroom1DoorIO", "puerta_c");
        State.Bedroom1Key = 1;
        Leave("Bedroom1DoorIO", "Bedroom1");
        Assert.Equal(2, State.Bedroom1Key);
    }

    [Fact]
    public void LivingRoom2()
    {
        State.WaterValveKey = 1;
        State.Pliers = 1;
        Enter("LivingRoom2", "sala2_1");
        Look("VaseIO", "sala2_3");
        // Clicked by hand because the screech sound is checked right after the text is dismissed,
        // before the 1.1-second wait; afterwards the pipes answer sala2_11 and Pliers reads 2.
        Do("click PipesIO");
        Assert.Equal("sala2_13", Interaction);
        Do("key Return");
        Assert.True(Showed("sound: ScreechAudioClip"));
        Wait(1.1f);
        Look("PipesIO", "sala2_11");
        Assert.Equal(2, State.Pliers);
        Look("KitchenIO", "puerta_c");
        Leave("LaundryRoomIO", "LaundryRoom");
    }

    [Fact]
    public void LivingRoom()
    {
        Enter("LivingRoom", "sala_1");
        // A click on the key before any other leaves the description at sala_1; the key is then
        // taken after the clock is looked at.
        Do("click KeyIO");
        Assert.Equal("sala_1", Description);
        Look("ClockIO", "sala_2");
        Take("KeyIO", "sala_4", "Key");
        Assert.Equal(1, State.Bedroom2DrawersKey);
        Look("EntranceIO", "sala_14");
        Leave("PhoneIO", "Phone");
    }

    [Fact]
    public void Phone()
    {
        // The description ends in a space after phone_2, and pressing button 7 appends the digit,
        // giving "phone_2 7".
        Enter("Phone", "phone_1\n\nphone_2 ");
        Do("click ButtonsIO7");
        Assert.Equal("phone_1\n\nphone_2 7", Description);
        Leave("LivingRoomIO", "LivingRoom");
        // Setting MasterKey and reloading sends the same exit to LivingRoom_D instead of
        // LivingRoom; LaundryRoom repeats this pattern for LivingRoom2_D.
        State.MasterKey = 1;
        Player.Load("Phone");
        Leave("LivingRoomIO", "LivingRoom_D");
    }

    [Fact]
    public void LaundryRoom()
    {
        Enter("LaundryRoom", "laundry_room_1");
        Look("TrashCanIO", "laundry_room_5");
        Leave("LivingRoom2IO", "LivingRoom2");
        State.MasterKey = 1;
        Player.Load("LaundryRoom");
        Leave("LivingRoom2IO", "LivingRoom2_D");
    }

    [Fact]
    public void Entrance()
    {
        Enter("Entrance", "entrada_1");
        Look("PictureIO", "entrada_3");
        Take("OldSweaterIO", "entrada_4", "Sweater");
        Assert.Equal(1, State.Sweater);
        // Taking the sweater removes its object from the scene, so Find returns null.
        Assert.Null(Driver.Find<InteractableObject>("OldSweaterIO"));
        Look("ExitDoorIO", "entrada_2");
        Leave("LivingRoomIO", "LivingRoom");
    }

    [Fact]
    public void Office()
    {
        Enter("Office", "despacho_1");
        Look("BooksIO", "despacho_10");
        Look("CentralDrawerIO", "despacho_13");
        // With MasterKey set, the same drawer answers despacho_16 instead of despacho_13 and sets
        // DrawerSwitch to 1.
        State.MasterKey = 1;
        Look("CentralDrawerIO", "despacho_16");
        Assert.Equal(1, State.DrawerSwitch);
        Leave("CorridorIO", "Corridor_D");
    }

    [Fact]
    public void Kitchen()
    {
        Enter("Kitchen", "cocina_1");
        Look("WindowsIO", "cocina_2");
        Take("OvenIO", "cocina_4", "Key");
        Assert.Equal(1, State.OfficeKey);
        Look("OvenIO", "cocina_5");
        Leave("Livingroom2IO", "LivingRoom2");
    }

    [Fact]
    public void Corridor_D()
    {
        State.MasterKey = 1;
        Enter("Corridor_D", "pasillo_d_1");
        Look("PictureIO", "pasillo_4");
        Look("Bedroom1DoorIO", "puerta_c");
        Leave("StairsIO", "LivingRoom2_D");
    }

    [Fact]
    public void LivingRoom2_D()
    {
        State.MasterKey = 1;
        Enter("LivingRoom2_D", "sala2_d_1");
        Look("PipesIO", "sala2_12");
        Take("DrawersIO", "sala2_d_2", "MedalPiece1");
        Assert.Equal(1, State.MedalPiece1);
        Look("DrawersIO", "sala2_d_3");
        Leave("AlternateDimensionIO", "LivingRoom2_A");
    }

    [Fact]
    public void LivingRoom_D()
    {
        State.MasterKey = 1;
        State.Note = 3;
        Enter("LivingRoom_D", "sala_d_1");
        Look("TVRemoteIO", "sala_d_2");
        // With Note at 3, clicking the phone leaves the scene at LivingRoom_D after 0.2 seconds.
        Do("click PhoneIO");
        Wait(0.2f);
        Assert.Equal("LivingRoom_D", Scene);
        Leave("EntranceIO", "Entrance_D");
    }

    [Fact]
    public void Entrance_D()
    {
        State.MasterKey = 1;
        Enter("Entrance_D", "entrada_d_1");
        Look("VaseIO", "entrada_8");
        Look("ExitDoorIO", "entrada_d_2");
        Leave("LivingRoomIO", "LivingRoom_D");
    }

    [Fact]
    public void Bedroom2_A()
    {
        State.NotADream = 1;
        State.TV = 2;
        Enter("Bedroom2_A", "dorm2a_2");
        Look("NoteIO", "dorm2a_6");
        // The alarm sound is checked before its text, which appears after a 0.1-second wait;
        // AlarmClock is 1 once the text is dismissed.
        Do("click AlarmClockIO");
        Assert.True(Showed("sound: AlarmClockAudioClip"));
        Wait(0.1f);
        Assert.Equal("dorm2a_9", Interaction);
        Do("key Return");
        Assert.Equal(1, State.AlarmClock);
        Leave("CorridorDoorIO", "Corridor_A");
    }

    [Fact]
    public void Bathroom_A()
    {
        State.NotADream = 1;
        State.TestTube = 1;
        Enter("Bathroom_A", "banoa_1");
        Do("click OrganIO");
        Assert.Equal("banoa_1", Description);
        // With TestTube at 1, the greasy pipe gives TestTubeFilled and raises TestTube to 2.
        Take("GreasyPipeIO", "banoa_2", "TestTubeFilled");
        Assert.Equal(2, State.TestTube);
        Look("GreasyPipeIO", "banoa_3");
        Leave("Bedroom2AIO", "Bedroom2_A");
    }

    [Fact]
    public void Corridor_A()
    {
        State.NotADream = 1;
        Enter("Corridor_A", "pasilloa_3");
        Take("SpeakerIO", "pasilloa_4", "TestTube");
        Assert.Equal(1, State.TestTube);
        Look("LivingRoom2AIO", "pasilloa_7");
        Look("OfficeAIO", "puerta_c");
        Leave("Bedroom2AIO", "Bedroom2_A");
    }

    [Fact]
    public void LivingRoom2_A()
    {
        Enter("LivingRoom2_A", "sala2a_1");
        Look("HangedBodiesIO", "sala2a_2");
        Look("NormalDimensionIO", "puerta_c");
        Look("KitchenAIO", "puerta_c");
        // Without Medal the kitchen door gives puerta_c; with Medal at 1 it leads to Kitchen_A and
        // sets ExitToSala2A.
        State.Medal = 1;
        Leave("KitchenAIO", "Kitchen_A");
        Assert.True(State.ExitToSala2A);
    }

    [Fact]
    public void LivingRoom_A()
    {
        // With Organ, TV, Speaker and AlarmClock all at 2, the room opens with salaa_12 and the
        // altar gives the master key.
        State.Organ = 2;
        State.TV = 2;
        State.Speaker = 2;
        State.AlarmClock = 2;
        Enter("LivingRoom_A", "salaa_12");
        Look("BigPipeIO", "salaa_4");
        Take("AltarIO", "salaa_11", "MasterKey");
        Assert.Equal(1, State.MasterKey);
        Look("AltarIO", "salaa_13");
        Leave("EntranceAIO", "Entrance_A");
    }

    [Fact]
    public void Entrance_A()
    {
        Enter("Entrance_A", "entradaa_1");
        Look("ExitAIO", "entradaa_2");
        Leave("Entrance2AIO", "Entrance2_A");
    }

    [Fact]
    public void Entrance2_A()
    {
        // Entrance2_A shows the same opening description as Entrance_A; with BeakerContents at 2,
        // the resin raises it to 3.
        State.Beaker = 1;
        State.BeakerContents = 2;
        Enter("Entrance2_A", "entradaa_1");
        Take("PlanksIO", "entrada2a_2", "Plank");
        Assert.Equal(1, State.Plank);
        Take("ResinIO", "entrada2a_7", "BeakerBloodAndResin");
        Assert.Equal(3, State.BeakerContents);
        Look("ResinIO", "entrada2a_6");
        Look("BasementAIO", "entrada2a_4");
        Leave("EntranceAIO", "Entrance_A");
    }

    [Fact]
    public void Kitchen_A()
    {
        State.IslandSeen = 1;
        Enter("Kitchen_A", "cocinaa_2");
        Look("WallIO", "cocinaa_3");
        Leave("LivingRoom2AIO", "LivingRoom2_D");
    }

    [Fact]
    public void Office_A()
    {
        Enter("Office_A", "despachoa_1");
        // CapsulesIO is absent at first; typing "secret" at the computer gives despachoa_4 and
        // leaves CapsulesSeen at 0.
        Assert.Null(Driver.Find<InteractableObject>("CapsulesIO"));
        Do("click ComputerIO");
        Wait(0.3f);
        Do("type secret", "key Return");
        Wait(0.3f);
        Assert.Equal("despachoa_4", Interaction);
        Do("key Return");
        Assert.Equal(0, State.CapsulesSeen);
        Leave("CorridorAIO", "Corridor_A");
    }
}
