// Stand-in for the Prefab Evolution editor asset: the component that marks an evolved prefab instance.
namespace PrefabEvolution
{
    public class EvolvePrefab : UnityEngine.MonoBehaviour { }
}
