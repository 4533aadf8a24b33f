/*
 * Holds a number together with a flag that marks the entry as a Kanzlei rather than a Mandant, and
 * raises PropertyChanged through one private helper whenever a setter receives a different value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Common.Business.Global.Elster.VastBRM
{
    public class MandantOrKanzlei : INotifyPropertyChanged
    {
        private uint _mandantNr;
        public uint MandantNr
        {
            get { return _mandantNr; }
            set
            {
                // Assigning the current value is ignored, so listeners get no event for a no-op
                // set.
                if (value != (UInt32)_mandantNr) 
                {
                    _mandantNr = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private Boolean _isKanzlei;
        public Boolean IsKanzlei
        {
            get { return _isKanzlei; }
            set
            {
                if (value != _isKanzlei)
                {
                    _isKanzlei = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so construction raises no PropertyChanged event.
        /// </summary>
        public MandantOrKanzlei(UInt32 mandantNr, Boolean isKanzlei)
        {
            _mandantNr = mandantNr;
            _isKanzlei = isKanzlei;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The compiler fills in the calling property's name, for example "MandantNr" when called
        /// from that setter.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers, the null-conditional call skips raising the event.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
