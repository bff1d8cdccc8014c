// One extra wheel's tuning values, as Car's test-mode sliders edit them.
[System.Serializable]
public class WheelConfig
{
    public float anchor_x;
    public float size;
    public float mass;
    public float _4WD;
}
