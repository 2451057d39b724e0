// Stand-in for the NaughtyAttributes editor package: [Button] marks a method for an editor button, and
// does nothing in a game.
namespace NaughtyAttributes
{
	[System.AttributeUsage (System.AttributeTargets.Method)]
	public class ButtonAttribute : System.Attribute
	{
	}
}
