// Stand-in for 2D Toolkit: tk2dSprite's scale and colour, and tk2dButton's pressed event.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
    public Color color = Color.white;
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandler(tk2dButton source);
    public event ButtonHandler ButtonPressedEvent;

    public void Press() { if (ButtonPressedEvent != null) ButtonPressedEvent(this); }
}
