/*
 * Holds the licenses shown on the license step: one item per license, one of them selected, and an
 * accept command that raises OnAccept. Selecting an item and setting SelectedEula both end in one
 * SelectedEula notification, and a flag breaks the loop between the two.
 */
namespace InstallerWPFUI
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Collections.Generic;

    public class PageEulaViewModel : ObservableObject
    {
        public event EventHandler OnAccept;

        public RelayCommand AcceptCommand
        {
            get
            {
                return new RelayCommand(AcceptExecute, CanAccept);
            }
        }

        /// <summary>
        /// True while the setter updates IsSelected on every item; item handlers and nested setter
        /// calls return at once while it is set.
        /// </summary>
        bool updateSelectedEula = false;

        protected virtual void AcceptExecute(object obj)
        {
            if (this.OnAccept != null)
            {
                this.OnAccept(this, null);
            }
        }

        public PageEulaViewModel(List<EulaComponent> eulas)
        {
            this.Eulas = new List<EulaComponentViewModel>();
            eulas.ForEach(e => { this.Eulas.Add(new EulaComponentViewModel(e)); });
            // Set before the handlers below are attached, so this first choice raises no
            // SelectedEula notification; needs at least one license.
            this.Eulas[0].IsSelected = true;
            this.Eulas.ForEach(e =>
            {
                e.PropertyChanged += (s, arg) =>
                {
                    if (this.updateSelectedEula == false && arg.PropertyName == "IsSelected")
                    {
                        this.SelectedEula = ((EulaComponentViewModel)s).EulaComponent;
                    }
                };
            });
        }

        public virtual bool CanAccept(object param)
        {
            return true;
        }

        public bool IsSingleEula
        {
            get
            {
                return this.Eulas.Count == 1;
            }
        }
        public List<EulaComponentViewModel> Eulas
        {
            get;
            private set;
        }

        public EulaComponent SelectedEula
        {
            get
            {
                return this.Eulas.First(e => e.IsSelected).EulaComponent;
            }
            set
            {
                if (this.updateSelectedEula)
                {
                    return;
                }

                this.updateSelectedEula = true;
                this.Eulas.ForEach(e => { e.IsSelected = e.EulaComponent == value; });
                this.OnPropertyChanged("SelectedEula");
                this.updateSelectedEula = false;
            }
        }

    }
}
