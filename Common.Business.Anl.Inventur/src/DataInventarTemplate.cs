/*
 * Builds a DataContract snapshot of a mandant's current fiscal year: mandant number and short
 * name, the year range as text, all locations and the assets with distinct inventory numbers.
 * CreateForPortal turns the mandant string into a number and picks a Worker. That is either the
 * static TemporaryWorker, which must belong to the same mandant, or a new one. Create opens a
 * connection if none is open, fills the lists while raising progress events, and closes only a
 * connection it opened itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.Inventur
{
    [DataContract]
    class DataInventarTemplate
    {
        [DataMember]
        public ulong MandantNummer { get; set; }
        [DataMember]
        public string MandantBezeichnung { get; set; }
        [DataMember]
        public string Wirtschaftsjahr { get; set; }
        [DataMember]
        public DateTime ErstelltZeitpunkt { get; set; } = DateTime.Now;

        [DataMember]
        public List<DataWirtschaftsgut> WgListe { get; private set; }

        [DataMember]
        public List<DataStandort> StandortListe { get; private set; }

        /// <summary>
        /// Static, so one worker is shared by every instance and call in the process.
        /// </summary>
        public static Worker TemporaryWorker { get; set; }

        public DataInventarTemplate()
        {
            WgListe = new List<DataWirtschaftsgut>();
            StandortListe = new List<DataStandort>();
        }

        public bool CreateForPortal(string mandant)
        {
            // Throws on text that is not a number or exceeds the uint range.
            uint mandantNr = Convert.ToUInt32(mandant);

            var worker = TemporaryWorker;
            if (worker == null)
                worker = new Worker(mandantNr);
            else if (worker.MandantNr != mandantNr)
                throw new Exception($"Der Mandant {worker.MandantNr} aus der Inventurview stimmt nicht mit dem übergebenen Mandanten überein {mandantNr}");

            return Create(worker);

        }
        public bool Create(Worker worker) 
        {
            // Remembers whether this call opened the connection, so the finally block leaves a
            // caller's open connection untouched.
            bool newOpenConnection = !worker.IsInConnection;
            if (newOpenConnection)
            {
                worker.BeginConnection();
            }

            // If no connection could be opened nothing is filled, yet the method still returns
            // true; failure is only reported by throwing.
            if (worker.IsInConnection)
            {
                try
                {
                    MandantNummer = worker.MandantNr;
                    MandantBezeichnung = worker.GetMandant().GetKurzbezeichnung();

                    var wirtschaftsJahr = worker.GetWirtschaftsjahr();
                    // Without a fiscal year only the mandant fields are set.
                    if (wirtschaftsJahr != null)
                    {
                        Wirtschaftsjahr = $"{wirtschaftsJahr.Beginn.ToString("dd.MM.yyyy")} - {wirtschaftsJahr.Ende.ToString("dd.MM.yyyy")}";

                        // Progress runs from 1 up to the asset count plus one; the location loop
                        // re-raises the same value, only the asset loop advances it, and MaxCount
                        // is set to 0 for the final event.
                        ProgressEventArgs pArgs = new ProgressEventArgs("", "Inventur", "Erstelle Inventardatei...",
                            1, wirtschaftsJahr.WirtschaftsgutVerwaltung.GetAnzahl() + 1);
                        ApplicationFactory.Application.OnRaiseProgress(this, pArgs);

                        foreach (IAnlStandort item in wirtschaftsJahr.StandortVerwaltung)
                        {
                            ApplicationFactory.Application.OnRaiseProgress(this, pArgs);
                            StandortListe.Add(new DataStandort(item));
                        }

                        var wgListe = new Dictionary<string, DataWirtschaftsgut>();
                        var wgVerwaltung = wirtschaftsJahr.WirtschaftsgutVerwaltung;
                        foreach (IWirtschaftsgut item in wirtschaftsJahr.WirtschaftsgutVerwaltung)
                        {
                            var inventarnummer = item.StammDaten.GetInventarNummer();
                            // Only the first asset with a given inventory number is kept, so five
                            // assets of which two share a number give four entries; skipped
                            // duplicates still advance the progress count.
                            if (!wgListe.ContainsKey(inventarnummer))
                            {
                                wgListe.Add(inventarnummer, new DataWirtschaftsgut(item, wirtschaftsJahr.Beginn));
                            }
                            pArgs.Current++;
                            ApplicationFactory.Application.OnRaiseProgress(this, pArgs);
                        }

                        // The order of WgListe follows the dictionary's enumeration order, which
                        // Dictionary does not specify.
                        WgListe.AddRange(wgListe.Values);

                        pArgs.MaxCount = 0;
                        ApplicationFactory.Application.OnRaiseProgress(this, pArgs);
                    }
                }
                catch (Exception ex)
                {

                    throw ex;
                }
                finally
                {
                    if (newOpenConnection)
                    {
                        worker.EndConnection();
                    }
                }
            }
            return true;
        }
    }

    [DataContract]
    internal class DataStandort
    {
        [DataMember]
        public ulong Nummer { get; set; }

        [DataMember]
        public string Bezeichnung { get; set; }

        /// <summary>
        /// A null location leaves Nummer 0 and Bezeichnung null.
        /// </summary>
        public DataStandort(IAnlStandort standort)
        {
            if (standort != null)
            {
                Nummer = standort.Nummer;
                Bezeichnung = standort.GetBezeichnung();
            }
        }
    }
    [DataContract]
    public class DataWirtschaftsgut
    {
        [DataMember]
        public string Inventarnummer { get; set; }

        [DataMember]
        public ulong Fibukonto { get; set; }

        [DataMember]
        public ulong Anlagennummer { get; set; }

        [DataMember]
        public ulong Zusatznummer { get; set; }

        [DataMember]
        public string Kurzbezeichnung { get; set; }

        [DataMember]
        public ulong? Standortnummer { get; set; }

        [DataMember]
        public ulong InventurEntryKey { get; set; }

        /// <summary>
        /// A null asset leaves every field at its default. Create passes the fiscal year's start as
        /// dateInWj; the boolean result of GetStandort is ignored, so Standortnummer holds the
        /// number given back, never null here. InventurEntryKey is not set by this constructor.
        /// </summary>
        public DataWirtschaftsgut(IWirtschaftsgut wirtschaftsgut, DateTime dateInWj)
        {
            if (wirtschaftsgut != null)
            {
                Inventarnummer = wirtschaftsgut.StammDaten.GetInventarNummer();
                Fibukonto = wirtschaftsgut.FibuKonto;
                Anlagennummer = wirtschaftsgut.Nummer;
                Zusatznummer = wirtschaftsgut.ZusatzNummer;
                Kurzbezeichnung = wirtschaftsgut.GetKurzBezeichnung();
                ulong standortid;
                string standortbezeichnung;
                wirtschaftsgut.StammDaten.GetStandort(dateInWj, out standortid, out standortbezeichnung);
                Standortnummer = standortid;
            }
        }
    }
}
