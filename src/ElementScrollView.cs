/*
 * Switches the shop between skins and views, pointing the ScrollRect at the matching content
 * before calling the controller's handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementScrollView : MonoBehaviour
{
    public NeonShopController nsc;
    public RectTransform skinsRectTransform;
    public RectTransform viewsRectTransform;

    public void ChangeToViewsSection(){
        nsc.ChangeToViewsSection();
        gameObject.GetComponent<ScrollRect>().content = viewsRectTransform;
        nsc.ShopOperationsHandler();
    }

    public void ChangeToSkinSection(){
        nsc.ChangeToSkinSection();
        gameObject.GetComponent<ScrollRect>().content = skinsRectTransform;
        nsc.ShopOperationsHandler();
    }
}
