namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// Explicit numbers keep each value fixed if members are reordered.
    /// </summary>
    public enum PortalMode
    {
        SingleTenant = 0,
        MultiTenant = 1
    }

    /// <summary>
    /// These values are also pinned explicitly.
    /// </summary>
    public enum PortalAuthenticationScheme
    {
        Builtin = 0,
        PKI = 1,
        IWA = 2,
    }
}
