/*
 * Holds the pipes offered in a selection dialog, the chosen pipe and a select-all flag, and raises
 * PropertyChanged for data binding. When exactly one pipe is passed, the constructor preselects it
 * and raises a change notification itself.
 */
using MELDERIA.TubePipe.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MELDERIA.TubePipe.ViewModel
{
    public class SegmentSelectorVM : INotifyPropertyChanged
    {
        private Pipe selectedPipe;
        private ObservableCollection<Pipe> pipes;
        private bool selectAllChecked;

        public SegmentSelectorVM(List<Pipe> pipes)
        {
            // The elements are copied into a new ObservableCollection, so later changes to the
            // caller's list do not appear here.
            Pipes = new ObservableCollection<Pipe>(pipes);

            if (Pipes.Count == 1)
            {
                SelectedPipe = Pipes[0];
                // The notification is raised by hand because the SelectedPipe setter raises none;
                // the property name comes from TemplateFactory.
                OnPropertyChanged(TemplateFactory.GetString(868));
            }
        }


        public Pipe SelectedPipe
        {
            get => selectedPipe;
            set => selectedPipe = value;
        }


        public ObservableCollection<Pipe> Pipes
        {
            get => pipes;
            set => pipes = value;
        }


        public bool SelectAllChecked
        {
            get => selectAllChecked;
            set => selectAllChecked = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is read into a local before the null check, so a subscriber removed in
        /// between cannot cause a null invocation; CallerMemberName fills in the caller's name when
        /// none is given.
        /// </summary>
        internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        { 
            PropertyChangedEventHandler propertyChangedEventHandler = PropertyChanged;
            if (propertyChangedEventHandler == null)
            {
                return;
            }

            propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
