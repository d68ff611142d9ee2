namespace coa4u
{
    // Axes an action keeps unchanged: z keeps the current z of the driven property,
    // rxy keeps the rotation about x and y.
    public enum Axises
    {
        free,
        z,
        rxy
    }
}
