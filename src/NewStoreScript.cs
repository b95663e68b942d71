using UnityEngine;

/// <summary>
/// The weapon store: refreshes its items and opens the in-app panel.
/// </summary>
public class NewStoreScript : MonoBehaviour
{
    public StoreItemSctipt[] items;
    public InAppScreenHandler inAppPanel;

    public void refreshItems()
    {
        foreach (StoreItemSctipt item in items)
            item.refreshItem();
    }

    public void ShowInAppPanel(bool show)
    {
        inAppPanel.gameObject.SetActive(show);
    }
}
