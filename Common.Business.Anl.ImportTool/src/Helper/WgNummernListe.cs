/*
 * Stores entries keyed by the four numbers fibuKonto, anlNummer, zusatzNummer and afaVariante,
 * either as a plain key set or as a map to values of T. The first Add call fixes the mode: Add
 * without a value creates the key set, and Add with a value creates the dictionary. A later call
 * of the other overload throws. Keys are Tuple instances, which compare by value, so a freshly
 * built tuple finds a stored entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Business.Anl.ImportTool.Helper
{
	/// <summary>
	/// Datenstruktur, welche Wirtschaftsgutnummern als Schlüssel verwendet, und ihnen einen bestimmten Wert zuweisen kann
	/// z.B. eine Nummer für ein Datenarray, oder eine Klasse
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class WgNummernListe<T>
	{
		public WgNummernListe()
		{ }

        #region Add
        public void Add(ulong fibuKonto, ulong anlNummer, ulong zusatzNummer, ulong afaVariante)
		{
            if (keys == null)
			{
				if (data != null)
				{
					throw new Exception("Nummernliste muss entweder nur als reine Keyliste oder als Datenspeicher verwendet werden, mixed Mode nicht möglich");
				}
				else
				{
                    keys = new HashSet<Tuple<ulong, ulong, ulong, ulong>>();
				}
			}
            var key = new Tuple<ulong, ulong, ulong, ulong>(fibuKonto, anlNummer, zusatzNummer, afaVariante);
			keys?.Add(key);
            // After the checks above only keys exists, so the data call does nothing, and the
            // HashSet ignores a repeated key.
            data?.Add(key, default(T));
        }
		public void Add(ulong fibuKonto, ulong anlNummer, ulong zusatzNummer, ulong afaVariante, T value)
		{
            if (data == null)
			{
				if (keys != null)
				{
					throw new Exception("Nummernliste muss entweder nur als reine Keyliste oder als Datenspeicher verwendet werden, mixed Mode nicht möglich");
				}
				else
				{
					data = new Dictionary<Tuple<ulong, ulong, ulong, ulong>, T>();
				}
			}

			var key = new Tuple<ulong, ulong, ulong, ulong>(fibuKonto, anlNummer, zusatzNummer, afaVariante);
			// Dictionary.Add throws on a key that is already present, unlike the HashSet used in
			// key-only mode.
			data?.Add(key, value);
            keys?.Add(key);
        }
        #endregion

        /// <summary>
        /// Returns false with default(T) in key-only mode or before any Add, even for a stored key.
        /// </summary>
        public bool GetData(ulong fibuKonto, ulong anlNummer, ulong zusatzNummer, ulong afaVariante, out T value)
		{
			bool gefunden = false;
			value = default(T);

			var key = new Tuple<ulong, ulong, ulong, ulong>(fibuKonto, anlNummer, zusatzNummer, afaVariante);
			if (data != null)
			{
				T tmp;
				if (data.TryGetValue(key, out tmp))
				{
					value = tmp;
					gefunden = true;
				}
			}

			return (gefunden);
        }

        public bool Contains(ulong fibuKonto, ulong anlNummer, ulong zusatzNummer, ulong afaVariante)
		{
			var key = new Tuple<ulong, ulong, ulong, ulong>(fibuKonto, anlNummer, zusatzNummer, afaVariante);
            // Works in both modes and returns false before the first Add.
            if (keys != null) return keys.Contains(key);
            else if (data != null) return data.ContainsKey(key);

            return false;
        }

		private Dictionary<Tuple<ulong, ulong, ulong, ulong>, T> data;
		private HashSet<Tuple<ulong, ulong, ulong, ulong>> keys;
	}
}
