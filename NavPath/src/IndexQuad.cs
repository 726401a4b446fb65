/// <summary>
/// Represents a position using int-type A, B, C, D values.
/// </summary>
public class IndexQuad
{
    public int a;
    public int b;
    public int c;
    public int d;

    /// <summary>
    /// The fields are stored unchanged, with no range or ordering check.
    /// </summary>
    public IndexQuad(int a, int b, int c, int d)
    {
        this.a = a;
        this.b = b;
        this.c = c;
        this.d = d;
    }

    /// <summary>
    /// All four fields stay at zero.
    /// </summary>
    public IndexQuad()
    {
    }
}
