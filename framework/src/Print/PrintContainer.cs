/*
 * Serializes a print container into a ZIP archive written to the caller's stream. First comes an
 * XML manifest with the header fields and, for each item, its description, data types and print
 * settings; then comes one entry per stored data block. The manifest refers to each block by the
 * same name that EntryName gives the archive entry, so the two must stay in step. Data is read
 * from each BinaryItem's stream only during Save, which is why those streams must still be
 * readable then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Dorrinex.Print.PrintCommon;

namespace Dorrinex.Print.PrintContainer
{
    /// <summary>
    /// Druckcontainer für die zentrale Drucksteuerung (Listenmanager): Kopfdaten und eine Liste von
    /// Einträgen, jeder mit Beschreibung, Druckeinstellungen und seinen Daten (z.B. PDF).
    /// Save schreibt ihn als ZIP-Archiv:
    ///   container.xml               Kopfdaten, Beschreibungen und Druckeinstellungen der Einträge
    ///   items/&lt;Id&gt;/&lt;Typ&gt;.bin   die Daten eines Eintrags je BinaryItemType (Pdf, PreviewData)
    /// </summary>
    public class PrintContainer
    {
        public const string ManifestName = "container.xml";

        public ContainerProperties Properties { get; } = new ContainerProperties();

        public List<ContainerItem> Contents { get; } = new List<ContainerItem>();

        public void Save(Stream stream)
        {
            // leaveOpen is true, so disposing the archive, which finishes the ZIP, leaves the
            // caller's stream open for further use.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                var manifest = archive.CreateEntry(ManifestName);
                // In Create mode only one entry may be open at a time; the using blocks close the
                // manifest writer and its entry before any data entry is created.
                using (Stream manifestStream = manifest.Open())
                using (var writer = XmlWriter.Create(manifestStream, new XmlWriterSettings { Indent = true }))
                {
                    writer.WriteStartElement("PrintContainer");
                    writer.WriteElementString("Client", Properties.Client ?? "");
                    writer.WriteElementString("Caption", Properties.Caption ?? "");
                    // Sortable invariant format, yyyy-MM-ddTHH:mm:ss, with no fraction and no time
                    // zone.
                    writer.WriteElementString("Created", Properties.Created.ToString("s", CultureInfo.InvariantCulture));
                    writer.WriteElementString("Creator", Properties.Creator ?? "");
                    writer.WriteElementString("ProjectId", Properties.ProjectId ?? "");
                    foreach (ContainerItem item in Contents)
                    {
                        item.WriteXml(writer);
                    }
                    writer.WriteEndElement();
                }

                foreach (ContainerItem item in Contents)
                {
                    foreach (KeyValuePair<BinaryItemType, BinaryItem> binary in item.BinaryItems)
                    {
                        // Items without stored data produce no entries here, only their manifest
                        // element.
                        var entry = archive.CreateEntry(ContainerItem.EntryName(item.Description.Id, binary.Key));
                        using (Stream target = entry.Open())
                        {
                            binary.Value.CopyTo(target);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Kopfdaten des Containers: Mandant, Bezeichnung, Erstellung und Programmteil.
    /// </summary>
    public class ContainerProperties
    {
        public string Client { get; set; }
        public string Caption { get; set; }
        public DateTime Created { get; set; }
        public string Creator { get; set; }
        public string ProjectId { get; set; }
    }

    /// <summary>
    /// Wie ein Eintrag in der Liste erscheint und welche Datenarten er enthält.
    /// </summary>
    public class ItemDescription
    {
        public List<BinaryItemType> BinaryItemTypes { get; } = new List<BinaryItemType>();
        /// <summary>
        /// A fresh GUID per description gives each item its own items/&lt;Id&gt; folder unless the
        /// Id is overwritten.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "";
        public PrintItemType PrintItemType { get; set; }
        public bool SelectedByDefault { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Ein Eintrag des Druckcontainers.
    /// </summary>
    public class ContainerItem
    {
        private readonly Dictionary<BinaryItemType, BinaryItem> _binaryItems = new Dictionary<BinaryItemType, BinaryItem>();

        public ItemDescription Description { get; } = new ItemDescription();

        public PrintSettings PrintSettings { get; set; } = new PrintSettings();

        /// <summary>
        /// Internal, so only the container's own Save reads the stored data.
        /// </summary>
        internal IEnumerable<KeyValuePair<BinaryItemType, BinaryItem>> BinaryItems => _binaryItems;

        /// <summary>
        /// Legt die Daten einer Art ab; eine zweite Ablage derselben Art ersetzt die erste.
        /// </summary>
        public void AddBinaryItem(BinaryItem binaryItem, BinaryItemType type)
        {
            _binaryItems[type] = binaryItem;
            // Keeps BinaryItemTypes in step with the stored data, in the order the types were
            // first added; the manifest follows this order.
            if (!Description.BinaryItemTypes.Contains(type))
            {
                Description.BinaryItemTypes.Add(type);
            }
        }

        internal static string EntryName(string id, BinaryItemType type)
        {
            // Example: Id "abc" and Pdf give items/abc/Pdf.bin, using the enum's name.
            return string.Format("items/{0}/{1}.bin", id, type);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Item");
            writer.WriteAttributeString("Id", Description.Id ?? "");
            writer.WriteElementString("Name", Description.Name ?? "");
            writer.WriteElementString("PrintItemType", Description.PrintItemType.ToString());
            writer.WriteElementString("SelectedByDefault", XmlConvert.ToString(Description.SelectedByDefault));
            writer.WriteElementString("Selected", XmlConvert.ToString(Description.Selected));
            // BinaryItemTypes is a public list, so Distinct keeps a type that was added twice from
            // being written twice.
            foreach (BinaryItemType type in Description.BinaryItemTypes.Distinct())
            {
                writer.WriteStartElement("BinaryItem");
                writer.WriteAttributeString("Type", type.ToString());
                // A type listed without stored data gets an empty Entry attribute, because no
                // archive entry exists for it.
                writer.WriteAttributeString("Entry", _binaryItems.ContainsKey(type) ? EntryName(Description.Id, type) : "");
                writer.WriteEndElement();
            }
            // PrintSettings is settable and may be null; in that case the whole element is left
            // out.
            if (PrintSettings != null)
            {
                writer.WriteStartElement("PrintSettings");
                // XmlConvert writes invariant forms, such as lowercase true and false for the
                // flags.
                writer.WriteElementString("Copies", XmlConvert.ToString(PrintSettings.Copies));
                writer.WriteElementString("AutoPaperSizeA4", PrintSettings.AutoPaperSizeA4.ToString());
                writer.WriteElementString("AutoPaperSizeA3", PrintSettings.AutoPaperSizeA3.ToString());
                writer.WriteElementString("ScaleToFitPageA4", XmlConvert.ToString(PrintSettings.ScaleToFitPageA4));
                writer.WriteElementString("ScaleToFitPageA3", XmlConvert.ToString(PrintSettings.ScaleToFitPageA3));
                writer.WriteElementString("DuplexA4", PrintSettings.DuplexA4.ToString());
                writer.WriteElementString("DuplexA3", PrintSettings.DuplexA3.ToString());
                writer.WriteElementString("PrintJobsWithDifferentPaperSizesInOneJob", XmlConvert.ToString(PrintSettings.PrintJobsWithDifferentPaperSizesInOneJob));
                // Printer itself is always set, but its name may be null and is then written as
                // empty.
                writer.WriteElementString("PrinterName", PrintSettings.Printer.PrinterName ?? "");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Daten eines Eintrags, aus einem Stream gelesen; der Stream muss bis zum Speichern des
    /// Containers offen bleiben.
    /// </summary>
    public class BinaryItem
    {
        private readonly Stream _stream;

        public BinaryItem(Stream stream)
        {
            // Null is rejected here, so CopyTo never meets a missing stream.
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        /// <summary>
        /// Kopiert den ganzen Inhalt, vom Anfang an, wenn der Stream das Zurücksetzen erlaubt.
        /// </summary>
        internal void CopyTo(Stream target)
        {
            // Rewinding copies the whole content even if the stream was written or read before. A
            // non-seekable stream is copied from its current position, so a second Save gets only
            // what remains.
            if (_stream.CanSeek)
            {
                _stream.Position = 0;
            }
            _stream.CopyTo(target);
        }
    }
}
