// Stand-in for the mod loader's ModTool.Interface.ModBehaviour, the base of every script in src/:
// here a plain MonoBehaviour of the stand-in engine.
namespace ModTool.Interface
{
	public class ModBehaviour : UnityEngine.MonoBehaviour { }
}
