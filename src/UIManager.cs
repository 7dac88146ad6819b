/*
 * Top-bar display: UpdateText writes a resource's quantity into the label for its type;
 * PlayerManager calls it whenever a quantity changes.
 */
using TMPro;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI woodText;
    [SerializeField] private TextMeshProUGUI fishText;

    [SerializeField] private TextMeshProUGUI coinText;

    public void UpdateText(Resource resource)
    {
        // Any type other than Fish, Wood or Coin leaves every label unchanged and only logs.
        if (resource.type == utilities.ResourceType.Fish)
        {
            fishText.text = resource.quantity.ToString();
        }
        else if (resource.type == utilities.ResourceType.Wood)
        {
            woodText.text = resource.quantity.ToString();
        }
        else if (resource.type == utilities.ResourceType.Coin)
        {
            coinText.text = resource.quantity.ToString();
        }
        else
        {
            Debug.Log("UI ERROR");
        }
    }
}
