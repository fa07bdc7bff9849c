/// <summary>
/// The plug-in's numeric constants, looked up by index with ct(n).
/// </summary>
internal static class ConstantTable
{
    private static readonly int[] values = { 0, 1, 2, 3, 4, 5, 229, 7, 65535, 9, 10, 11, 12, 256, 254, 254, 6000 };

    internal static int ct(int index)
    {
        return values[index];
    }
}
