/*
 * Shop pack that trades one resource for another. BuyPack checks that the player can afford
 * resourceBill, removes it, then adds resourceChange. On Start both quantities are written into
 * their labels. ColorText then colors each label for its resource type and sets the price icon on
 * icona and the product image on immagineProdotto.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Pack1 : MonoBehaviour
{
    /// <summary>
    /// Price taken from the player on each purchase.
    /// </summary>
    [SerializeField] private Resource resourceBill = new Resource();
    [SerializeField] private TextMeshProUGUI textMeshPro;
    /// <summary>
    /// Label for the amount received.
    /// </summary>
    [SerializeField] private TextMeshProUGUI textMeshProC;

    /// <summary>
    /// Amount given to the player on each purchase.
    /// </summary>
    [SerializeField] private Resource resourceChange = new Resource();

    public Color woodColor, fishColor, coinColor;

    public GameObject icona;
    public Sprite woodSprite;
    public Sprite fishSprite;
    public Sprite coinSprite;

    public GameObject immagineProdotto;
    public Sprite woodSpriteP;
    public Sprite fishSpriteP;
    public Sprite coinSpriteP;

    /// <summary>
    /// Example: price 10 Wood, reward 3 Fish. Holding 12 wood leaves 2 wood and 3 more fish;
    /// holding 9 wood changes nothing and only logs.
    /// </summary>
    public void BuyPack()
    {
        if (PlayerManager.Instance.CheckIfHasResources(resourceBill))
        {
            PlayerManager.Instance.RemoveResource(resourceBill);
            // Payment comes before the reward; both go through PlayerManager, which refreshes the
            // on-screen counts.
            PlayerManager.Instance.AddResource(resourceChange);
        }
        else
        {
            Debug.Log("non hai abbastanza risorse");
        }
    }
    void Start()
    {
        // Verifica che textMeshPro sia assegnato
        ChangeTextValue();
        ColorText();
    }

    void ChangeTextValue()
    {
        // Assicurati di modificare effettivamente il TextMeshPro
        if (textMeshPro != null)
        {
            textMeshPro.text = resourceBill.quantity.ToString();
            textMeshProC.text = resourceChange.quantity.ToString();
        }
        else
        {
            Debug.LogWarning("TextMeshProUGUI non è assegnato.");
        }
    }

    /// <summary>
    /// The two labels share the same three colors, but the price uses the plain sprites on icona
    /// and the reward uses the sprites ending in P on immagineProdotto.
    /// </summary>
    public void ColorText()
    {
        //change resource and color text depending on prefab resource chosen 
        textMeshPro.text = resourceBill.quantity.ToString();
        textMeshProC.text = resourceChange.quantity.ToString();

        if (resourceBill.type == utilities.ResourceType.Fish)
        {
            textMeshPro.color = fishColor;
            icona.GetComponent<Image>().sprite = fishSprite;

            
        }
        else if (resourceBill.type == utilities.ResourceType.Wood)
        {
            textMeshPro.color = woodColor;
            icona.GetComponent<Image>().sprite = woodSprite;


        }
        else if (resourceBill.type == utilities.ResourceType.Coin)
        {
            textMeshPro.color = coinColor;
            icona.GetComponent<Image>().sprite = coinSprite;

        }
        else
        {
            Debug.Log("ColorText_resourceBill_ERROR");
        }

        // Same choice for the received resource; an unknown type keeps the default label color and
        // only logs.
        if (resourceChange.type == utilities.ResourceType.Fish)
        {
            textMeshProC.color = fishColor;
            immagineProdotto.GetComponent<Image>().sprite = fishSpriteP;
            

        }
        else if (resourceChange.type == utilities.ResourceType.Wood)
        {
            textMeshProC.color = woodColor;

            immagineProdotto.GetComponent<Image>().sprite = woodSpriteP;
        }
        else if (resourceChange.type == utilities.ResourceType.Coin)
        {
            textMeshProC.color = coinColor;

            immagineProdotto.GetComponent<Image>().sprite = coinSpriteP;
        }
        else
        {
            Debug.Log("ColorText_resourceChange_ERROR");
        }

    }

}
