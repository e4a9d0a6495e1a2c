// Stand-in for retinaPro, the NGUI add-on that fits widgets to the screen's density.
using UnityEngine;

public class retinaProUtil
{
	public static readonly retinaProUtil sharedInstance = new retinaProUtil();

	/// <summary>Makes every widget under the object, and on it, pixel-perfect.</summary>
	public void refreshAllWidgetsPixelPerfect(GameObject root)
	{
		foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>())
		{
			widget.MakePixelPerfect();
		}
	}
}
