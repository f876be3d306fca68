namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// Product variant the software runs on.
    /// </summary>
    public enum ProductCode
    {
        CyvofenPC,
        Cyvofen6000i,
        USB,
        Lornevia,
        PMP
    }
}
