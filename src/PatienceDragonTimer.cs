/*
 * Countdown shown while a dragon is hungry. StartTimer activates the object and sets the seconds.
 * Update then counts down each frame and shows minutes and seconds. At zero it hides the object
 * and invokes OnPatienceEnded once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events; // per gli unityevent

public class PatienceDragonTimer : MonoBehaviour
{
    private float coolDownInSeconds;
    private bool timerIsRunning;

    [SerializeField] private TextMeshProUGUI timeText;

    [SerializeField] private UnityEvent OnPatienceEnded = new UnityEvent();

    public void StartTimer(float cooldown)
    {
        gameObject.SetActive(true);
        coolDownInSeconds = cooldown;
        timerIsRunning = true;
    }

    void Update()
    {
        if (timerIsRunning)
        {
            // The last decrement can go below zero; the next frame sees a value of zero or less
            // and ends the timer.
            if (coolDownInSeconds > 0)
            {
                coolDownInSeconds -= Time.deltaTime;
                DisplayTime(coolDownInSeconds);
            }
            else // fine timer
            {
                timerIsRunning = false;
                // Once deactivated, the object gets no Update calls until StartTimer activates it
                // again.
                gameObject.SetActive(false);

                OnPatienceEnded.Invoke();

            }
        }
    }
    void DisplayTime(float timeToDisplay)
    {
        timeToDisplay += 1; // fix per non farlo stare troppo a zero
        // Example: 65.4 seconds left becomes 66.4, which shows as 01:06; 0.3 seconds left becomes
        // 1.3, which shows as 00:01.
        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);

        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
