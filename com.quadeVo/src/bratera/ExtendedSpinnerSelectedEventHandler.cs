using Android.Views;
using Android.Widget;
using com.quadeVo;
using Bratera.Service.Common;
using System;
using static Android.Widget.AdapterView;

namespace com.quadevo.bratera
{
    /// <summary>
    /// EventHandler de l'évènement sélection d'un élément dans l'étendu du spinner.
    /// </summary>
    /// <remarks>
    /// On class it ExtendedSpinner and it handles dot net object T and achieve it to list of android object T.
    /// </remarks>
    public partial class ExtendedSpinnerSelectedEventHandler<T> : Java.Lang.Object, IOnItemSelectedListener where T : class, IWithName
    {
        /// <summary>
        /// Gestionnaire d'événement pour la sélection d'un élément dans un comboBox étendu.
        /// </summary>
        /// <param name="extendedSpinner">Le comboBox étendu.</param>
        /// <param name="onItemSelectedAction">Action à exécuter quand un élément du comboBox étendu est sélectionné.</param>
        /// <param name="dispatcher">Interface de rappel de thread</param>
        public ExtendedSpinnerSelectedEventHandler(AndroidSpinner<T> extendedSpinner, Action<int, Action<Action>> onItemSelectedAction, Action<Action> dispatcher)
        {
            this.extendedSpinner = extendedSpinner;
            this.OnItemSelectedAction = onItemSelectedAction;
            this.Dispatcher = dispatcher;
        }

        public Action<int, Action<System.Action>> OnItemSelectedAction { get; set; }

        public Action<Action> Dispatcher { get; set; }

        public void OnItemSelected(AdapterView parent, View view, int position, long id)
        {
            // The trigger flag is cleared after each use, so each touch allows at most one action.
            if (view != null && extendedSpinner.IsSpinnerTriggred)
            {
                this.OnItemSelectedAction(position, this.Dispatcher);
                extendedSpinner.IsSpinnerTriggred = false;
            }
        }

        public void OnNothingSelected(AdapterView parent)
        {
            this.extendedSpinner.IsSpinnerTriggred = false;
        }
    }
}
