/*
 * Shop entry that buys a dragon egg. Buy first checks that the player can afford resourceCostEgg,
 * then checks that the nest with the given id is empty. Only when both checks pass does it pay and
 * ask GameManager to place the egg, so nothing is spent on a full nest. On Start the cost quantity
 * is written into the label, and ColorText picks the label color and icon sprite for the cost's
 * resource type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyEgg : MonoBehaviour
{
    [SerializeField] private Resource resourceCostEgg = new Resource();
    [SerializeField] private TextMeshProUGUI textMeshPro;

    public Color woodColor, fishColor, coinColor;

    public GameObject icona;
    public Sprite woodSprite;
    public Sprite fishSprite;
    public Sprite coinSprite;



    /// <summary>
    /// GameManager matches id against both nest ids and dragon prefab ids, so the button's id must
    /// name a nest and a dragon with that same id.
    /// </summary>
    public void Buy(string id)
    {
        if (PlayerManager.Instance.CheckIfHasResources(resourceCostEgg))
        {
            if (GameManager.Instance.CheckIfNestIsEmpty(id))
            {
                // If no nest has this id, CheckIfNestIsEmpty returns false and the "already owned"
                // message is logged instead of paying.
                PlayerManager.Instance.RemoveResource(resourceCostEgg);
                GameManager.Instance.PutEggInNest(id);
            }
            else
            {
                Debug.Log("possiedi già questo drago");
            }
        }
        else
        {
            Debug.Log("non hai abbastanza oro");
        }
    }
    void Start()
    {
        // Verifica che textMeshPro sia assegnato
        ChangeTextValue();
        // ColorText writes the label text again before coloring it.
        ColorText();
    }

    void ChangeTextValue()
    {
        // Assicurati di modificare effettivamente il TextMeshPro
        if (textMeshPro != null)
        {
            textMeshPro.text = resourceCostEgg.quantity.ToString();
        }
        else
        {
            Debug.LogWarning("TextMeshProUGUI non è assegnato.");
        }
    }

    public void ColorText()
    {
        //change resource and color text depending on prefab resource chosen 
        textMeshPro.text = resourceCostEgg.quantity.ToString();

        // Wood, Fish and Coin each get their own color and sprite; any other type keeps the
        // default label color and only logs.
        if (resourceCostEgg.type == utilities.ResourceType.Fish)
        {
            textMeshPro.color = fishColor;
            icona.GetComponent<Image>().sprite = fishSprite;
            
        }
        else if (resourceCostEgg.type == utilities.ResourceType.Wood)
        {
            textMeshPro.color = woodColor;
            icona.GetComponent<Image>().sprite = woodSprite;


        }
        else if (resourceCostEgg.type == utilities.ResourceType.Coin)
        {
            textMeshPro.color = coinColor;
            icona.GetComponent<Image>().sprite = coinSprite;

        }
        else
        {
            Debug.Log("BuyEgg_ColorText_ERROR");
        }

    }

}
