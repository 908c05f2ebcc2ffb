namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Base of the parameter sets of the hash algorithms.
    /// </summary>
    internal class HashAlgorithmParameters
    {
    }
}
