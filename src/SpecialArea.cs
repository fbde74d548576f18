using UnityEngine;

/// <summary>
/// Marks a special place of the level that the rule lists in its specialAreaList.
/// </summary>
public class SpecialArea : MonoBehaviour
{
}
