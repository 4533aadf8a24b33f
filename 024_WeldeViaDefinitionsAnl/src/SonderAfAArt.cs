namespace WeldeVia.Definitions.Anl
{
    public enum SonderAfAArt
    {
        /// <summary>
        /// The default, meaning no special depreciation.
        /// </summary>
        keinSAfAArt,

        /// <summary>
        /// stattAfA replaces the regular depreciation, while zusAfA is added on top of it.
        /// </summary>
        stattAfA, 
        zusAfA,
        Par7g 
    }
}
