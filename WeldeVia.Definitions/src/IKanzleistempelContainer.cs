/*
 * Declares the storage interface for Kanzleistempel: it lists and saves KanzleistempelItem entries
 * addressed by Kanzlei and Standort numbers, maps Mandanten to a Kanzlei and Standort per
 * KanzleistempelProjektEnum either one by one or through Mandant number intervals, and keeps
 * per-Mandant print switches and per-location logo images. IBOLibrary exposes an instance through
 * its KanzleistempelContainer property.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    public interface IKanzleistempelContainer
    {
        List<KanzleistempelItem> KanzleistempelListAll{ get; }
        /// <summary>
        /// One overload looks the stamp up by project and Mandant number, the other directly by
        /// Kanzlei and Standort number.
        /// </summary>
        KanzleistempelItem GetStempel(KanzleistempelProjektEnum projektEnum,UInt32 mandantNr);   
        KanzleistempelItem GetStempel(int Kanzlei, int Standort);
        int SaveItem(KanzleistempelItem item);

        int AddKanzlei();
        int DelKanzlei(int KanzleiNr);
        int AddStandort(int KanzleiNr);
        int DelStandort(int KanzleiNr, int StandortNr);

        int SetZuordnung(KanzleistempelProjektEnum projektEnum, int kanzleiNr, int standortNr,int mandantNr );
        /// <summary>
        /// The assigned Kanzlei and Standort numbers come back through the out parameters, separate
        /// from the int result.
        /// </summary>
        int GetZuordnung(KanzleistempelProjektEnum projektEnum, int mandantNr, out int kanzleiNr, out int standortNr );
        bool GetKanzleistempelDrucken(int nMandantNr);

        int SetKanzleistempelDrucken(int nMandantNr, bool bKanzleistempelDrucken);
        bool GetBeraternummerDrucken(int nMandantNr);
        int SetBeraternummerDrucken(int nMandantNr, bool bBeraternummerDrucken);
        List<KanzleistempelPerMandant> GetZugeordneteMandantenMitProjekten(int nKanzleiNr, int nStandortNr);

        /// <summary>
        /// logo selects which image of the Kanzlei and Standort pair is set, read or deleted; the
        /// image travels as raw bytes.
        /// </summary>
        int SetLogo(int nKanzlei, int nStandort, int logo, byte[] image);
        byte[] GetLogo(int nKanzlei, int nStandort, int logo);
        int DelLogo(int nKanzlei, int nStandort, int logo);

        bool ExistProjekt(KanzleistempelProjektEnum projEnum, int mandantNr);

        bool SetzeStempelInMandanten(List<KanzleistempelPerMandant> listKanzleistempelPerMandant, int kanzleiNr, int standortNr);
        void Protokoll();
        AutomVorbelgegungType GetAutomVorbelegungType(int kanzleiNr, int standortNr);
        int SetAutomVorbelegungType(AutomVorbelgegungType type, int kanzleiNr, int standortNr);

        List< KanzleistempelProjektEnum > GetProjektChecks( int kanzleiNr, int standortNr );
        int SetProjektCheck( KanzleistempelProjektEnum projEnum, bool bSet, int kanzleiNr, int standortNr);
        /// <summary>
        /// Both Pruefe methods report the conflicting Kanzlei and Standort through their out
        /// parameters.
        /// </summary>
        int PruefeProjektCheck(KanzleistempelProjektEnum projEnum, int kanzleiNr, int standortNr, out int kanzleiUeberschneidung, out int standortUeberschneidung);
        IList<ZuordnungIntervall> GetMandantenIntervalle(int kanzleiNr, int standortNr);
        /// <summary>
        /// Interval bounds von and bis are UInt32, while the other Mandant numbers in this
        /// interface are int.
        /// </summary>
        ZuordnungIntervall CreateMandantenIntervall(UInt32 von, UInt32 bis, int kanzleiNr, int standortNr);
        int SetMandantenIntervall(ZuordnungIntervall zuordnungIntervall, int kanzleiNr, int standortNr);
        bool DeleteMandantenIntervall(ZuordnungIntervall zuordnungIntervall, int kanzleiNr, int standortNr);
        int PruefeMandantenIntervall(ZuordnungIntervall intervall, int kanzleiNr, int standortNr, out int kanzleiUeberschneidung, out int standortUeberschneidung);
    }
}
