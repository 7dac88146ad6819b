/*
 * CloseShop hides whatever panel is assigned in the inspector, closing that view.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoToScene : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    public Button yourButton;

    public void CloseShop()
    {
        panel.SetActive(false);
    }
}
