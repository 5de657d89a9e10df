using System;
using System.Collections.Generic;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Mobile.Utils
{
    /// <summary>
    /// Holds the company theme in use and tells the views that observe it when it changes.
    /// </summary>
    public class CompanyThemeHandler : ICompanyThemeHandler
    {
        private readonly List<IThemableView> observers = new List<IThemableView>();
        private CompanyTheme companyTheme;

        public CompanyThemeHandler(CompanyTheme companyTheme)
        {
            this.companyTheme = companyTheme;
        }

        public CompanyTheme CompanyTheme
        {
            get => companyTheme;
            set
            {
                companyTheme = value;
                NotifyObservers();
            }
        }

        /// <summary>
        /// A theme with a logo of the company's partner: the app shows the partner's brand.
        /// </summary>
        public bool IsGreyLabelContext => CompanyTheme?.MobileLogoId != null;

        /// <summary>
        /// The id of the partner's logo, or Guid.Empty when there is none.
        /// </summary>
        public Guid GetLogoId()
        {
            return Guid.TryParse(CompanyTheme?.MobileLogoId, out Guid logoId) ? logoId : Guid.Empty;
        }

        public void ObserveThemeChanges(IThemableView observer)
        {
            lock (observers)
            {
                if (!observers.Contains(observer))
                    observers.Add(observer);
            }
        }

        public void IgnoreThemeChanges(IThemableView observer)
        {
            lock (observers)
            {
                observers.Remove(observer);
            }
        }

        public void NotifyObservers()
        {
            List<IThemableView> toNotify;
            lock (observers)
            {
                toNotify = new List<IThemableView>(observers);
            }
            foreach (var observer in toNotify)
            {
                observer.ApplyTheme(CompanyTheme);
            }
        }
    }
}
