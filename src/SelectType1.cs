/// <summary>
/// The level select's name for the pager; PageSelect holds it, so one SelectType1 serves both
/// LevelSelect and PagePoint1.
/// </summary>
public class SelectType1 : PageSelect
{
}
