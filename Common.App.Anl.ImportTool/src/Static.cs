/*
 * Collects shared helpers for the import tool: a trace source, help ID constants and one lazily
 * created PDF help provider. AddHelpId creates that provider on its first call and sets the help
 * namespace file then. Every call, including the first, registers the given id for the given
 * control.
 */
namespace Common.App.Anl.ImportTool
{
	using System.Reflection;
	using Dorrinex.Diagnostics;

	internal class Static
	{
		/// <summary>
		/// Created once when the type is first used, and named with the executing assembly's simple
		/// name.
		/// </summary>
		internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);

		#region HelpId

		/// <summary>
		/// Each constant's value equals its name; these are meant as the id argument of AddHelpId.
		/// </summary>
		public const string HID_ANLAGENBUCHHALTUNG_VERKFCPFUNG = "HID_ANLAGENBUCHHALTUNG_VERKFCPFUNG";
		public const string HID_ANLAGENBUCHHALTUNG_BEDINGUNGEN = "HID_ANLAGENBUCHHALTUNG_BEDINGUNGEN";
		public const string HID_ANLAGENBUCHHALTUNG_WERTZUORDNUNGEN = "HID_ANLAGENBUCHHALTUNG_WERTZUORDNUNGEN";
		public const string HID_ANLAGENBUCHHALTUNG_ALLGEMEIN = "HID_ANLAGENBUCHHALTUNG_ALLGEMEIN";
        public const string HID_ANLAGENBUCHHALTUNG_VERKNFCPFEN_MEHRERER_DATEIEN = "HID_ANLAGENBUCHHALTUNG_VERKNFCPFEN_MEHRERER_DATEIEN";
        public const string HID_ANLAGENBUCHHALTUNG_ZUORDNUNG_DER_SPALTEN = "HID_ANLAGENBUCHHALTUNG_ZUORDNUNG_DER_SPALTEN";
        public const string HID_ANLAGENBUCHHALTUNG_DATENFELDEINSTELLUNGEN = "HID_ANLAGENBUCHHALTUNG_DATENFELDEINSTELLUNGEN";
        public const string HID_ANLAGENBUCHHALTUNG_KONFIGURIEREN_DER_DATENFCBERNAHME = "HID_ANLAGENBUCHHALTUNG_KONFIGURIEREN_DER_DATENFCBERNAHME";
		public const string HID_ANLAGENBUCHHALTUNG_IMPORTKONFIGURATION_ERSTELLEN = "HID_ANLAGENBUCHHALTUNG_IMPORTKONFIGURATION_ERSTELLEN";
    	public const string HID_ANLAGENBUCHHALTUNG_EINLEITUNG = "HID_ANLAGENBUCHHALTUNG_EINLEITUNG";
        public const string HID_ANLAGENBUCHHALTUNG_WIRTSCHAFTSJAHRBEZOGENER_EX2D_2F_IMPORT_VON_WIRTSCHAFTSGFCTERN = "HID_ANLAGENBUCHHALTUNG_WIRTSCHAFTSJAHRBEZOGENER_EX2D_2F_IMPORT_VON_WIRTSCHAFTSGFCTERN";

		/// <summary>
		/// Shared by every control and stays null until the first AddHelpId call.
		/// </summary>
		static Dorrinex.Framework.Windows.MFCUIBase.PDFHelpProvider helpProvider = null;
		public static void AddHelpId(System.Windows.Forms.Control control, string id)
		{
			if (helpProvider == null)
			{
				helpProvider = new Dorrinex.Framework.Windows.MFCUIBase.PDFHelpProvider();
				// Set only once, when the provider is created, so every later control uses the
				// same help file.
				helpProvider.HelpNamespaceXml = "anlagenbuchhaltung_import.xml";
			}
			// Runs on every call, so each control passed in gets its id registered.
			helpProvider.SetHelpString(control, id);
		}

		#endregion
	}

}
