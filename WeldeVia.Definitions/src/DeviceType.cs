namespace WeldeVia.Definitions
{
    /// <summary>
    /// Ablageort eines ELSTER-Zertifikats (CertInfo.DeviceType): Datei, USB-Stick oder Signaturkarte.
    /// </summary>
    public enum DeviceType
    {
        DEVICE_HARDDISC = 1,
        DEVICE_STICK,
        DEVICE_STARCOS
    }

    /// <summary>
    /// Schlüssel der Parameter in IAuftrag.VerarbAuftragData.
    /// </summary>
    public enum VERARB_AUFTRAG_PARAM_TYPE
    {
        SEND_PARAM
    }
}
