/*
 * OpenShop shows the shop panel assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoShop : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    public Button yourButton;

    public void OpenShop()
    {
        panel.SetActive(true);
    }
}
