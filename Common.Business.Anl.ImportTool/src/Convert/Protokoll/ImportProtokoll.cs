/*
 * Collects a report of assets whose asset number was replaced during import, together with the
 * Mandant number and description set through SetMandant. AddChangedAssetNumber appends one
 * GeneratedAssetNumber per call, and GetChangedAssetNumbers hands out that same list.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Convert.Protokoll
{
    public class ImportProtokoll
    {
        List<GeneratedAssetNumber> generatedAssetNumbers = new List<GeneratedAssetNumber>();

        public ImportProtokoll() { }

        public uint MandantNummer { get; private set; }
        public string MandantBezeichnung { get; private set; }
        public void SetMandant(uint nummer, string bezeichnung)
        {
            MandantNummer = nummer;
            MandantBezeichnung = bezeichnung;
        }


        /// <summary>
        /// Account number and ZusatzNummer go into both the original and new fields, so only the
        /// asset number can differ: OriginalNummer becomes the original, Nummer the new one, and a
        /// null becomes 0.
        /// </summary>
        public void AddChangedAssetNumber(ulong fibuKonto, WirtschaftsgutStamm wgStamm)
        {
            GeneratedAssetNumber gan = new GeneratedAssetNumber();

            gan.AssetName = wgStamm.KurzBezeichnung;
            gan.OriginalAccountNumber = gan.NewAccountNumber = fibuKonto;
            gan.OriginalAdditionalNummber = gan.NewAdditionalNummber = wgStamm.ZusatzNummer.GetValueOrDefault();
            gan.OriginalAssetNumber = wgStamm.OriginalNummer.GetValueOrDefault();
            gan.NewAssetNumber = wgStamm.Nummer.GetValueOrDefault();

            generatedAssetNumbers.Add(gan);
        }


        /// <summary>
        /// Returns the stored list itself, so later additions show up in it.
        /// </summary>
        public List<GeneratedAssetNumber> GetChangedAssetNumbers()
        {
            return generatedAssetNumbers;
        }
    }

    public class GeneratedAssetNumber
    {
        public string AssetName { get; set; }
        public ulong OriginalAccountNumber { get; set; }
        public ulong OriginalAssetNumber { get; set; }
        public ulong OriginalAdditionalNummber { get; set; }
        public ulong NewAccountNumber { get; set; }
        public ulong NewAssetNumber { get; set; }
        public ulong NewAdditionalNummber { get; set; }
    }
}
