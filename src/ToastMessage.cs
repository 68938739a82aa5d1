using UnityEngine;

/// <summary>
/// A short message on the shop screen; NeonShopController holds one, and nothing shows it yet.
/// </summary>
public class ToastMessage : MonoBehaviour
{
}
