/*
 * Holds shop data as parallel arrays indexed by element number: skins in the first four, views in
 * the last four.
 */
using UnityEngine;

public class ElementData : MonoBehaviour
{

    public int[] elementID;
    public int[] elementPrice;
    public string[] elementLabel;
    public int[] elementLevel;

    public int[] elementViewID;
    public int[] elementViewPrice;
    public string[] elementViewLabel;
    public int[] elementViewLevel;
}
