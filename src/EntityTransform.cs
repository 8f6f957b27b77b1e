/// <summary>
/// Plain holder for an entity's 2D position, depth, rotation angle and scale; the constructor
/// always sets z to 0.
/// </summary>
public struct EntityTransform
{
    public float x;
    public float y;
    public float z;
    public float angle;
    public float scale;

    public EntityTransform(float _x, float _y, float _a, float _s)
    {
        x = _x;
        y = _y;
        z = 0.0f;
        angle = _a;
        scale = _s;
    }
}
