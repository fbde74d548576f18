/// <summary>
/// What a zombie is doing; ZombieControl picks its animation clips by it.
/// </summary>
public enum ZombieTypes
{
    AimlessWalk,
    TargetWalk,
    Idle,
    Eat,
    Craw,
    Jump,
    Death,
    DoorBang,
    Attack,
    Run
}
