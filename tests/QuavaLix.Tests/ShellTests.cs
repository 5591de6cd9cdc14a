using System;
using System.Collections.Generic;
using System.ComponentModel;
using TelmeLor.ERP;
using Xunit;

namespace QuavaLix.Tests
{
    public class ShellTests : INotifyPropertyChanged
    {
        private string name;

        public event PropertyChangedEventHandler PropertyChanged;

        [Fact]
        public void RelayCommandRunsItsActionWhenItsPredicateAllows()
        {
            int runs = 0;
            bool allowed = false;
            var command = new RelayCommand(() => runs++, () => allowed);
            Assert.False(command.CanExecute(null));
            allowed = true;
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, runs);
            Assert.True(new RelayCommand(() => { }).CanExecute(null));
            Assert.Throws<ArgumentNullException>(() => new RelayCommand(null));
        }

        [Fact]
        public void MutateVerboseRaisesOnlyForAChange()
        {
            var raised = new List<string>();
            Action<PropertyChangedEventArgs> raise = e => raised.Add(e.PropertyName);
            this.MutateVerbose(ref name, "a", raise, "Name");
            this.MutateVerbose(ref name, "a", raise, "Name");
            Assert.Equal("a", name);
            Assert.Equal(new[] { "Name" }, raised);
        }
    }
}
