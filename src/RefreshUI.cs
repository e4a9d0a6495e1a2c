/*
 * On start, refreshes every widget under the assigned NGUI panel pixel-perfect, then broadcasts
 * Update so its components redraw immediately.
 */
using UnityEngine;

public class RefreshUI : MonoBehaviour
{

    public GameObject NGUIPanel;
	
    // Use this for initialization
    void Start ()
    {
        retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect (NGUIPanel);
        UIPanel panel = NGUIPanel.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
        }

    }
	
}
