/*
 * Singleton that owns the nests, the dragon prefabs and the list of live dragons. BuyEgg calls
 * CheckIfNestIsEmpty and then PutEggInNest, which instantiates the matching prefab and marks the
 * nest as full. A dying dragon calls FreeNest, RemoveDragonFromList and CheckLoseCondition in that
 * order, and a grown dragon calls CheckWinCondition. Either outcome shows its panel after a 2
 * second delay, and releasing Escape quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement; // per gestire le scene

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// Live dragons: added in PutEggInNest, removed when a dragon dies, and scanned by
    /// CheckWinCondition.
    /// </summary>
    [SerializeField] private List<Dragon> dragonsInMap = new List<Dragon>();

    [SerializeField]
    private Nest[] nests;
    [SerializeField] // si può togliere dopo e si setta a runtime in base ai draghi
    private Dragon[] dragonsData;
    [SerializeField] private Transform dragonsParent;

    public GameObject victory;
    public GameObject gameover;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Update()
    {
        // Application.Quit has no effect when running inside the editor.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Returns the state of the first nest with a matching id; an id that matches no nest returns
    /// false, the same as a full nest.
    /// </summary>
    public bool CheckIfNestIsEmpty(string id)
    {
        for (int i = 0; i < nests.Length; i++)
        {
            if (nests[i].id == id)
            {
                if (nests[i].IsEmpty) // se è vuoto
                {

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Does not check IsEmpty itself, so callers check first. Every prefab whose id matches is
    /// instantiated under dragonsParent; with one prefab per id, exactly one dragon is placed.
    /// </summary>
    public void PutEggInNest(string id)
    {
        for (int i = 0; i < nests.Length; i++)
        {
            if (nests[i].id == id)
            {
                for (int v = 0; v < dragonsData.Length; v++)
                {
                    if (dragonsData[v].id == id)
                    {
                        // The clone keeps the prefab's id, which it later passes to FreeNest.
                        Dragon dragon = Instantiate(dragonsData[v], dragonsParent);
                        dragonsInMap.Add(dragon);
                        nests[i].IsEmpty = false;
                    }
                }

            }
        }

    }

    /// <summary>
    /// Empties every nest with this id; an unknown id changes nothing.
    /// </summary>
    public void FreeNest(string id)
    {
        for (int i = 0; i < nests.Length; i++)
        {
            if (nests[i].id == id)
            {
                nests[i].IsEmpty = true;
            }
        }
    }

    public void RemoveDragonFromList(Dragon dragon)
    {
        dragonsInMap.Remove(dragon);
    }

    /// <summary>
    /// A loss needs every nest to be empty: the first full nest sets lose to false and stops the
    /// loop. An empty nests array never runs the loop, so lose stays false.
    /// </summary>
    public void CheckLoseCondition()
    {
        bool lose = false;
        foreach (Nest nest in nests)
        {
            if (nest.IsEmpty)
            {
                lose = true;
            }
            else
            {
                lose = false;
                break;
            }
        }

        if (lose)
        {
            Debug.Log("HAI PERSO!");
            StartCoroutine(GameOverCR());
        }
    }

    // Funzione per controllare se tutti i nest sono pieni
    public bool AllNests()
    {
        // True only when every nest is full; an empty nests array returns false.
        bool win = false;
        foreach (Nest nest in nests)
        {
            if (!nest.IsEmpty)
            {
                win = true;
            }
            else
            {
                win = false;
                break;
            }
        }
        return win;

    }

    // Funzione per controllare se tutti i nest sono pieni e tutti i draghi sono cresciuti
    public void CheckWinCondition()
    {
        if (AllNests())
        {
            bool win = false;
            // Every listed dragon must be grown to win; an empty dragon list leaves win false.
            foreach (Dragon dragon in dragonsInMap)
            {
                if (dragon.IsGrown) // se tutti i draghi sono cresciuti allora hai vinto
                {
                    win = true;
                }
                else
                {
                    win = false;
                    break;
                }
            }

            if (win)
            {
                Debug.Log("HAI VINTO");
                StartCoroutine(VictoryCR());
            }
        }
        else
        {
            return;
        }

    }

    /// <summary>
    /// The result panel appears 2 seconds after the outcome is decided.
    /// </summary>
    IEnumerator VictoryCR()
    {
        yield return new WaitForSeconds(2);
        victory.SetActive(true);
    }

    IEnumerator GameOverCR()
    {
        yield return new WaitForSeconds(2);
        gameover.SetActive(true);
    }

    public void PlayAgain()
    {
        // Loads the scene by name, so a scene named NewGame must be in the build settings.
        SceneManager.LoadScene("NewGame");
    }
}
