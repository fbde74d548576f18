/// <summary>
/// Kinds of barrier cars; a creator point asking for All takes a car of any type.
/// </summary>
public enum BarrierCarType
{
    All,
    Car,
    Bus,
    Truck
}
