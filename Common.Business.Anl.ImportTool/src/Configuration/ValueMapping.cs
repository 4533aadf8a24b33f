using System;

namespace Common.Business.Anl.ImportTool.Configuration
{
	/// <summary>
	/// A concrete perhaps optional part of anlWin enumeration
	/// </summary>
	public class ValueMapping
	{
		public ValueMapping()
		{
		}

		/// <summary>
		/// Name of the Enum to be displayed in the UI
		/// </summary>
		public string Caption { get; set; }

		/// <summary>
		/// Internal identification number used to compare with standard
		/// </summary>
		public string DorrinexID { get; set; }

		/// <summary>
		/// External value to be transformed to the internal anlWin value
		/// </summary>
		public string ExternalValue { get; set; }

		/// <summary>
		/// Additional configuration like default datafield's only
		/// </summary>
		public CustomDatafieldConfiguration CustomConfiguration { get; set; }

		/// <summary>
		/// Assign values mapping from the STANDARD definition - IMPORTANT custom will be null!
		/// </summary>
		/// <param name="mapping"></param>
		public void AssignStandardMapping(ValueMapping mapping)
		{
			Caption = mapping.Caption;
			DorrinexID = mapping.DorrinexID;
			// Cleared first so no previous custom configuration remains; a standard one is copied,
			// not shared.
			CustomConfiguration = null;
			if (mapping.CustomConfiguration != null)
				CustomConfiguration = new CustomDatafieldConfiguration(mapping.CustomConfiguration);
		}

		/// <summary>
		/// Caption and DorrinexID both become the raw value; ExternalValue is left as it was.
		/// </summary>
		public void AssignValueMapping(string value)
		{
			Caption = value;
			DorrinexID = value;
		}

		public void CopyFrom(ValueMapping copyFrom)
		{
			Caption = copyFrom.Caption;
			DorrinexID = copyFrom.DorrinexID;
			ExternalValue = copyFrom.ExternalValue;
			// A copy is always created, even when the source has no custom configuration.
			CustomConfiguration = new CustomDatafieldConfiguration(copyFrom.CustomConfiguration);
		}
	}
}
