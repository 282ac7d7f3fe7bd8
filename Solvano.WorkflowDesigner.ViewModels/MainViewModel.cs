/*
 * Holds the designer window's shared UI state (progress indicator, status text and error list) and
 * raises PropertyChanged so bound views refresh. Progress and status changes are applied on the
 * caller's thread. Error display is queued onto the dispatcher captured at construction, so the
 * error collection is only modified on that thread.
 */
namespace Solvano.WorkflowDesigner.ViewModels
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Threading;

    using Solvano.WorkflowDesigner.Contracts;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MainViewModel : IMainViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The dispatcher is captured when the instance is created, so the view model should be
        /// built on the UI thread for On_DisplayErrors to update the list there.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        public MainViewModel()
        {
            this.ProgressVisibility = Visibility.Hidden;
            this.Progressing = false;
            this.Errors = new ObservableCollection<DesignerErrorDefinition>();
        }

        public bool ErrorPopupIsOpen { get; set; }

        public ObservableCollection<DesignerErrorDefinition> Errors { get; private set; }

        public string Status { get; private set; }

        public bool Progressing { get; set; }

        public Visibility ProgressVisibility { get; private set; }

        public void BeginProgress()
        {
            this.ProgressVisibility = Visibility.Visible;
            this.OnPropertyChanged("ProgressVisibility");
            this.Progressing = true;
            this.OnPropertyChanged("Progressing");
        }

        public void EndProgress()
        {
            this.ProgressVisibility = Visibility.Hidden;
            this.OnPropertyChanged("ProgressVisibility");
            this.Progressing = false;
            this.OnPropertyChanged("Progressing");
        }

        public void PostStatus(string message)
        {
            this.Status = message;
            this.OnPropertyChanged("Status");
        }

        public void On_DisplayErrors(IEnumerable<DesignerErrorDefinition> errors)
        {
            // BeginInvoke queues the work and returns at once, so a background caller does not
            // wait, and errors is enumerated only later, on the dispatcher thread.
            this._dispatcher.BeginInvoke((Action)delegate
                {
                    this.Errors.Clear();
                    // Materialised once so the sequence is not enumerated twice.
                    var errorList = errors.ToArray();
                    // An empty sequence leaves Errors cleared and closes the popup; otherwise each
                    // error is copied in and the popup opens.
                    if (errorList.Any() == false)
                    {
                        this.ErrorPopupIsOpen = false;
                    }
                    else
                    {
                        foreach (var error in errorList)
                        {
                            this.Errors.Add(error);
                        }

                        this.ErrorPopupIsOpen = true;
                    }

                    // Raised in both branches because ErrorPopupIsOpen is a plain auto-property
                    // that sends no notification of its own.
                    this.OnPropertyChanged("ErrorPopupIsOpen");
                });
        }

        private void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
