using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows under a growing plot or an eating pen the time left, as h:mm:ss, and hides it once the
/// time is up.
/// </summary>
public class DialogTime : MonoSingleton<DialogTime>
{
    public Text text;
    DateTime timeEnd;

    public void SetTime(DateTime _timeEnd, Vector3 position)
    {
        timeEnd = _timeEnd;
        text.transform.position = position;
        text.gameObject.SetActive(true);
    }

    public void HideTextTime()
    {
        text.gameObject.SetActive(false);
    }

    void Update()
    {
        if (text.gameObject.activeSelf)
        {
            TimeSpan time = timeEnd.Subtract(DateTime.Now);
            if (time.Ticks <= 0)
            {
                HideTextTime();
            }
            else
            {
                text.text = (int)time.TotalHours + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
            }
        }
    }
}
