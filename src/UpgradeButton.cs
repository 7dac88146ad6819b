/*
 * Cost label for the upgrade and feed buttons: UpdateText writes "x " plus the quantity, then
 * picks the color and icon for Fish or Wood.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI costText;
    [SerializeField] private GameObject icon;

    public Color woodColor, fishColor;

    public Sprite fish;
    public Sprite wood;


    public void UpdateText(Resource resource)
    {
        // Example: 5 fish shows "x 5" in fishColor; a Coin cost still updates the text but logs
        // and keeps the old color and icon.
        costText.text = "x " + resource.quantity.ToString();

        if (resource.type == utilities.ResourceType.Fish)
        {
            costText.color = fishColor;
            icon.GetComponent<Image>().sprite = fish;
        }
        else if (resource.type == utilities.ResourceType.Wood)
        {
            costText.color = woodColor;
            icon.GetComponent<Image>().sprite = wood;
        }
        else
        {
            Debug.Log("ERROR upgrade button");
        }
    }
}
