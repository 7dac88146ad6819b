using TMPro;
using UnityEngine;
using UnityEngine.Events;

// timer che mostra i minuti per poter prendere la risosa successiva -- ogni struttura ha il suo timer
public class StructureTimer : MonoBehaviour
{
    private float coolDownInSeconds;
    private bool timerIsRunning;

    public UnityEvent resourcesRetrievable = new UnityEvent();
    public UnityEvent resourcesNotRetrievable = new UnityEvent();

    [SerializeField] private TextMeshProUGUI timeText;

    [SerializeField] private Structure structure;

    /// <summary>
    /// Blocks collection right away, so structure must be assigned.
    /// </summary>
    public void StartTimer(float cooldown)
    {
        gameObject.SetActive(true);
        coolDownInSeconds = cooldown;
        timerIsRunning = true;
        structure.CanRetrieve = false;
    }

    void Update()
    {
        if (timerIsRunning)
        {
            if (coolDownInSeconds > 0)
            {
                coolDownInSeconds -= Time.deltaTime;
                DisplayTime(coolDownInSeconds);

                // Fires every frame while counting down, not once.
                resourcesNotRetrievable.Invoke();
            }
            else // fine timer
            {
                // canRetrieve is restored before listeners run, so they see the structure as
                // collectable.
                structure.CanRetrieve = true;
                timerIsRunning = false;
                gameObject.SetActive(false);

                //cooldown finito, risorse ora prendibili
                resourcesRetrievable.Invoke();

            }
        }
    }
    void DisplayTime(float timeToDisplay)
    {
        // Adding 1 before flooring means 59.4 s left shows 01:00 and 0.3 s shows 00:01.
        timeToDisplay += 1; // fix per non farlo stare troppo a zero
        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);

        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
