/// <summary>
/// How VehiclePositionAiControl drives to one point: motor input, when it may reverse, where it
/// slows down and brakes, and how close and slow it must be to count as arrived.
/// </summary>
[System.Serializable]
public class AiPointCondition
{
    public float maxMotorInput = 1f;
    public bool backwardEnable = true;
    public float backwardMinAngleOffset = 90f;
    public float speedDownDistacne = 10f;
    public bool brakeEnable = true;
    public float brakeDistacne = 5f;
    public float actionMinSpeed = 1f;
    public float stopMaxDistance = 2f;
    public float stopMaxSpeed = 2f;
}
