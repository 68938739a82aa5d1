using UnityEngine;
using UnityEngine.UI;

public class ElementScrollView : MonoBehaviour
{
    public NeonShopController nsc;
    public RectTransform skinsRectTransform;
    public RectTransform viewsRectTransform;

    /// <summary>
    /// The section is switched before the scroll content changes so the refresh sees the new
    /// section.
    /// </summary>
    public void ChangeToViewsSection(){
        nsc.GetComponent<NeonShopController>().ChangeToViewsSection();
        gameObject.GetComponent<ScrollRect>().content = viewsRectTransform;
        nsc.ShopOperationsHandler();
    }

    public void ChangeToSkinSection(){
        nsc.GetComponent<NeonShopController>().ChangeToSkinSection();
        gameObject.GetComponent<ScrollRect>().content = skinsRectTransform;
        nsc.ShopOperationsHandler();
    }
}
