/*
 * Stores view-profile settings for each grid control in four dictionaries, one per setting, filled
 * through the Set methods. A second call for the same grid overwrites the earlier value. The
 * container constructor registers the component, so that container disposes it along with its
 * other components.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dorrinex.Windows.DX
{
    /// <summary>
    /// Verwaltet die Ansichtsprofile eines Grids: welche Grids Profile führen, unter welchem Recht
    /// globale Ansichten stehen und ob die erweiterte Filterung gezeigt wird. GridProfileLoaded meldet ein geladenes Profil.
    /// </summary>
    public class GridProfileController : Component
    {
        /// <summary>
        /// Dictionary keys cannot be null, so passing a null grid to any Set method throws
        /// ArgumentNullException.
        /// </summary>
        private readonly Dictionary<Control, bool> _enableProfiles = new Dictionary<Control, bool>();
        private readonly Dictionary<Control, bool> _extendedFiltering = new Dictionary<Control, bool>();
        private readonly Dictionary<Control, string> _rechtProjekt = new Dictionary<Control, string>();
        private readonly Dictionary<Control, string> _rechtName = new Dictionary<Control, string>();

        public GridProfileController()
        {
        }

        public GridProfileController(IContainer container)
        {
            // A null container is allowed and leaves the component unregistered.
            container?.Add(this);
        }

        public string CustomExportDataLocation { get; set; }

        public event EventHandler<GridProfileLoadedEventArgs> GridProfileLoaded;

        public void SetEnableProfiles(Control grid, bool value) => _enableProfiles[grid] = value;
        public void SetGlobaleAnsichten_Recht_Projekt(Control grid, string value) => _rechtProjekt[grid] = value;
        public void SetGlobaleAnsichten_Recht_Rechtname(Control grid, string value) => _rechtName[grid] = value;
        public void SetShowExtendedFiltering(Control grid, bool value) => _extendedFiltering[grid] = value;

        public class GridProfileLoadedEventArgs : EventArgs
        {
        }
    }
}
