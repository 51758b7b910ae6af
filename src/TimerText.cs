using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown in game time shown as mm:ss; at zero it stops and calls onCountDownComplete.
/// </summary>
public class TimerText : MonoBehaviour
{
    public System.Action onCountDownComplete;

    private Text m_text;
    private float m_time;
    private bool m_isRunning;

    void Awake()
    {
        m_text = GetComponent<Text>();
    }

    public void SetTime(float seconds)
    {
        // Sets the time without starting the countdown; Resume starts it.
        m_time = seconds;
        Draw();
    }

    public void Stop()
    {
        m_isRunning = false;
    }

    public void Resume()
    {
        m_isRunning = true;
    }

    void Update()
    {
        if (!m_isRunning)
        {
            return;
        }
        m_time -= Time.deltaTime;
        if (m_time <= 0)
        {
            // Clamped and drawn before the callback, so the callback sees 00:00.
            m_time = 0;
            m_isRunning = false;
            Draw();
            onCountDownComplete?.Invoke();
            return;
        }
        Draw();
    }

    void Draw()
    {
        if (m_text)
        {
            // Rounded up, so 0.2 s left shows 00:01 and 00:00 appears only at zero. mm is the
            // minutes within an hour, so 3600 s shows 00:00.
            m_text.text = System.TimeSpan.FromSeconds(System.Math.Ceiling(m_time)).ToString(@"mm\:ss");
        }
    }
}
