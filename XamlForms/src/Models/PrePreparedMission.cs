/*
 * Groups invoices under one mission header for a grouped list. The constructor takes the mission
 * name and its preformatted total, loads the invoices into the collection, and works out the
 * header's look from them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace XamlForms.Models
{
    public class PrePreparedMission : ObservableCollection<InvoicesToSend>
    {
        public string MissionName { get; set; }

        public string MissionTotalValue { get; private set; }

        public bool IsEditable { get; set; }

        public string MissionNameLbl { get; private set; }

        public double FontSize { get; private set; }

        public PrePreparedMission(string name, string value, IEnumerable<InvoicesToSend> source) : base(source)
        {
            this.MissionName = name;
            this.MissionTotalValue = value;
            // Only the first invoice's IsAccepted flag counts here. When there are no invoices the
            // header is not editable.
            this.IsEditable = !source.IsNullOrEmpty() && source.FirstOrDefault().IsAccepted;
            // Editable headers use the Medium label size and all others use Small.
            this.FontSize = Device.GetNamedSize(IsEditable ? NamedSize.Medium : NamedSize.Small, typeof(Label));
            this.MissionNameLbl = ViewModel.Current.Localization.GetLocalizedString("mission.form.name");
        }

    }
}
