/// <summary>
/// One hill piece's shape. Steps below 1 become 1, so dividing by Steps never divides by zero.
/// </summary>
public class HillPart
{
    public float Curve, Angle, Length, Width;
    public int Steps;

    public HillPart(float curve, float angle, float length, float width, int steps)
    {
        Curve = curve;
        Angle = angle;
        Length = length;
        Width = width;
        Steps = steps < 1 ? 1 : steps;
    }
}
