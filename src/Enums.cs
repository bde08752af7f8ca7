/*
 * Enumerations shared across the game for abilities, drops, commands, controls, tutorials and UI,
 * each with explicitly set values.
 */
using System;

public enum EAbilityCode
{
    None = 0,
    Acceleration = 1,
    Sonic = 2,
    Shield = 3,
    Jump = 4,
    Teleport = 5,
    Hedgehog = 6,
    Bumper = 7,
    Invisibility = 8,
    Vampirism = 9,
    Masher = 10,
    Freezing = 11,
    Spikes = 12
}

public enum EAbilityState
{
    Precast = 0,
    Activation = 1,
    Finishing = 2,
    Ready = 3
}

/// <summary>
/// The values are explicit: None is 1 and the rest run from 7 to 19, so casting a number back picks
/// members by these values.
/// </summary>
public enum EAbilityVfx
{
    None = 1,
    Precast = 7,
    Acceleration = 8,
    Sonic = 9,
    Shield = 10,
    Jump = 11,
    Teleport = 12,
    Hedgehog = 13,
    Bumper = 14,
    Invisibility = 15,
    Vampirism = 16,
    Masher = 17,
    Freezing = 18,
    Spikes = 19
}

public enum EBattleEndDrop
{
    None = 0,
    Daily = 1,
    LevelUp = 2,
    KillChest = 3
}

/// <summary>
/// The values are sequential, not single bits, so treat each as one buff. Mass | Magnet gives 3,
/// which is Spikes.
/// </summary>
[Flags]
public enum EBuff
{
    None = 0,
    Mass = 1,
    Magnet = 2,
    Spikes = 3,
    Shield = 4,
    Stealth = 5
}

public enum EChestType
{
    Simple = 2,
    Improved = 3
}

/// <summary>
/// The values are sequential apart from UdpInit at 255, so combining commands with | produces other
/// members.
/// </summary>
[Flags]
public enum EClientCommand
{
    Control = 0,
    Turn = 1,
    Mode = 2,
    Drop = 3,
    Ping = 4,
    Use = 5,
    UdpInit = 255
}

/// <summary>
/// Swipe and SplitScreen have negative values, while MultiTouch and Slider are positive.
/// </summary>
public enum EControlsMode
{
    Swipe = -1,
    SplitScreen = -2,
    MultiTouch = 1,
    Slider = 2
}

public enum ECurrency
{
    None = 0,
    Soft = 1,
    Hard = 2
}

public enum EDrop
{
    None = 0,
    Chest = 1,
    Credits = 2,
    Hard = 3,
    Skin = 4,
    Xp = 5,
    Fragments = 6
}

public enum EGameEffect
{
    Speed = 0,
    Spikes = 1,
    Shield = 2,
    Aoe = 3,
    Rollback = 4,
    Ghost = 5,
    Drain = 6,
    Stealth = 7,
    Kick = 8,
    Damage = 9
}

public enum EGameMode
{
    Local = 0,
    Multiplayer = 1
}

public enum EGameTutorialTask
{
    TurnLeft = 6,
    TurnRight = 7,
    UseAbility = 8,
    Completed = 9
}

public enum EHandType
{
    None = 0,
    Left = 1,
    Right = 2,
    Ulta = 3
}

public enum ELobbyTutorialTask
{
    ClickAbilitiesButton = 1,
    ClickConcreteAbility = 2,
    ClickUpdateButton = 3,
    ClickHandAssignButton = 4,
    Completed = 5
}

/// <summary>
/// As with EBuff, the values run from 0 to 5, so Energy is 0 and Mass | Magnet equals Spikes.
/// </summary>
[Flags]
public enum EMeal
{
    Energy = 0,
    Mass = 1,
    Magnet = 2,
    Spikes = 3,
    Shield = 4,
    Stealth = 5
}

public enum ENotificationCode
{
    DailyChest = 4,
    WeeklyComeback = 5,
    MonthlyComeback = 6,
    KillchestComeback = 7
}

public enum EPacketType
{
    None = 0,
    Tcp = 1,
    Udp = 2
}

public enum EServerAnimation
{
    Speed = 0,
    Spikes = 1,
    Shield = 2,
    Aoe = 3,
    Rollback = 4,
    Ghost = 5,
    Drain = 6
}

/// <summary>
/// Stored as uint, with codes from 100 to 126 and Unknown at 0.
/// </summary>
public enum EServerApi : uint
{
    Unknown = 0,
    Register = 100,
    Authorize = 101,
    Join = 102,
    Connect = 103,
    Library = 104,
    Purchase = 105,
    MarketBuy = 106,
    Session = 107,
    Stats = 108,
    DailyQuestComplete = 109,
    TopHundred = 110,
    Ad = 111,
    TutorialComplete = 112,
    UpgradeAbility = 113,
    AddAbility = 114,
    ClearAbilities = 115,
    AddCurrency = 116,
    PingLobby = 117,
    AddAbilities = 118,
    SetXp = 119,
    SetLobbyTutorialStep = 120,
    Canvas = 121,
    ResetDailyQuest = 122,
    SetHandAbilities = 123,
    SetNickName = 124,
    SetSkin = 125,
    SetGesture = 126
}

/// <summary>
/// The values run from 0 to 18 and are not bit flags. Each alias below shares the value of its base
/// member, so a switch cannot list both names as separate cases, and ToString may print either
/// name.
/// </summary>
[Flags]
public enum EServerCommand
{
    Init = 0,
    Join = 1,
    Leave = 2,
    AddMeal = 3,
    RemoveMeal = 4,
    State = 5,
    Boost = 6,
    Sync = 7,
    Tick = 8,
    Notification = 9,
    Drop = 10,
    Collide = 11,
    Pong = 12,
    EffectInfate = 13,
    EffectCollapse = 14,
    Ability = 15,
    Die = 16,
    Resurrect = 17,
    Stage = 18,
    // The names LevelController.ExecuteCmd reads these commands by (through EServerCmd).
    Authorize = Init,
    AcceptJoining = Join,
    LeaveRoom = Leave,
    CreateMeal = AddMeal,
    MealIsEaten = RemoveMeal,
    UpdatePlayer = State,
    SyncPlatforms = Sync,
    TickPlatforms = Tick,
    LeaveMatch = Drop,
    CollideCmd = Collide,
    PingUdp = Pong,
    BallDie = Die,
    BallResurrect = Resurrect
}

public enum ESplashType
{
    Loader = 0,
    BadConnection = 1
}

public enum EUIAnimationEffect
{
    None = 0,
    SlideUp = 1,
    SlideDown = 2,
    SlideLeft = 3,
    SlideRight = 4,
    ZoomIn = 5,
    ZoomOut = 6,
    ZoomBack = 7,
    SlideLeftToCenter = 8,
    SlideRightToCenter = 9
}

public enum EUIAnimationType
{
    None = 0,
    DoTween = 1,
    Unity = 2
}

public enum EUIType
{
    Popup = 0,
    Panel = 1,
    NavigationBar = 2,
    Transition = 3,
    Item = 4
}

public enum OSNotificationPermission
{
    NotDetermined = 0,
    Authorized = 1,
    Denied = 2
}
