// Fades the UILabel on this object: animate shows it and fades it out, animateHide fades it in and leaves it shown.
using UnityEngine;

public class ViewsLabel : MonoBehaviour
{
    UILabel label;
    float from;
    float to;
    float duration;
    float elapsed;
    bool running;

    public void animate(float seconds)
    {
        Fade(1f, 0f, seconds);
    }

    public void animateHide(float seconds)
    {
        Fade(0f, 1f, seconds);
    }

    void Fade(float from, float to, float seconds)
    {
        label = GetComponent<UILabel>();
        this.from = from;
        this.to = to;
        duration = seconds;
        elapsed = 0f;
        running = true;
        label.alpha = from;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float k = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        label.alpha = Mathf.Lerp(from, to, k);
        running = k < 1f;
    }
}
