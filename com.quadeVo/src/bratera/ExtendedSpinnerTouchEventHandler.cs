using Android.App;
using Android.Content;
using Android.Views;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;

namespace com.quadevo.bratera
{

    /// <summary>
    /// EventHandler qui créé une page lors du touch afin d'avoir la liste déroulante en pleine page.
    /// </summary>
    public class ExtendedSpinnerTouchEventHandler : Java.Lang.Object, View.IOnTouchListener
    {
        private readonly Context context;
        private readonly List<IWithId> items;
        private readonly string pageTitle;

        /// <summary>
        /// Gestionnaire d'événement pour les comboBox étendus.
        /// </summary>
        /// <param name="onItemSelectedAction">Action à exécuter.</param>
        /// <param name="items">Éléments à afficher dans le comboBox.</param>
        /// <param name="context">Context de l'application</param>
        /// <param name="pageTitle">Le titre de la page de la liste des éléments sélectionnés</param>
        public ExtendedSpinnerTouchEventHandler(Action<int, Action<System.Action>> onItemSelectedAction, List<IWithId> items, Context context, string pageTitle)
        {
            this.OnItemSelectedAction = onItemSelectedAction;
            this.items = items;
            this.context = context;
            this.pageTitle = pageTitle;
        }

        public Action<int, Action<System.Action>> OnItemSelectedAction { get; set; }

        /// <summary>
        /// Acts only on finger-up, so a scroll starting on the spinner does not open the page. The
        /// touch is consumed so that the native dropdown never shows.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            //On verifie si l'utilisateur a toucher le spinner
            if (e.Action == MotionEventActions.Up)
            {
                // The selector state is shared: the items, callback and title are set on the
                // single instance before the activity starts, and the activity reads them from
                // there.
                var selector = XamlForms.Selector.ItemSelectorViewModel.GetInstance();
                selector.SetItems(this.items);
                selector.OnItemSelectedAction = this.OnItemSelectedAction;                
                selector.PageTitle = this.pageTitle;
                

                var intent = new Intent(this.context, typeof(ProjectSelectorActivity));
                
                this.context.StartActivity(intent);
                return true;
            }
            return false;
        }
    }
}
