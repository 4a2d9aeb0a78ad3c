/*
 * Delegate signatures for selecting and deselecting a Usable, and one receiving a TextMeshPro bark
 * UI.
 */
namespace PixelCrushers.DialogueSystem
{
	public delegate void DeselectedUsableObjectDelegate(Usable usable);

	public delegate void SelectedUsableObjectDelegate(Usable usable);
}

namespace PixelCrushers.DialogueSystem.TextMeshPro
{
	public delegate void BarkUIDelegate(TextMeshProBarkUI barkUI);
}
