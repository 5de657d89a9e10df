/*
 * Holds display data for one selected invoice; no setter raises PropertyChanged, so views learn of
 * changes only through NotifyPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Bratera.Foundations.DotNetExtensions;
using static XamlForms.Constants;

namespace XamlForms.Models
{
    /// <summary>
    /// Represents the selected invoices on home page
    /// </summary>
    public class InvoicesToSend : INotifyPropertyChanged
    {
        public string Title { get; set; }

        public string Currency { get; set; }

        public string Value { get; set; }

        public bool IsAccepted { get; set; }

        /// <summary>
        /// With no reasons the minimum indicator height is used; otherwise three reasons give three
        /// times ReasonWhyDeclinedCellHeight.
        /// </summary>
        public int FrameHeight => ReasonWhyDeclined.IsNullOrEmpty() ? SwipedBottomIndicatorMinHeight : (ReasonWhyDeclined.Count * ReasonWhyDeclinedCellHeight);

        public List<string> ReasonWhyDeclined { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        
        public bool? IsVisible { get; set; }

        public int Rotation { get; set; }

        /// <summary>
        /// FrameHeight is derived, so its name must be passed here after ReasonWhyDeclined changes.
        /// </summary>
        internal void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    }
}
