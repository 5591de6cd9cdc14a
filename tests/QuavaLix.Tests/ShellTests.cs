/*
 * Unit checks on three shell helpers, each exercised in isolation: a command object whose action
 * is gated by a predicate, a JavaScript dialog handler reached by reflection, and the
 * MutateVerbose setter. The class implements INotifyPropertyChanged so it can be the target of
 * MutateVerbose, with the name field as the backing store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CefSharp;
using TelmeLor.ERP;
using Xunit;

namespace QuavaLix.Tests
{
    public class ShellTests : INotifyPropertyChanged
    {
        /// <summary>
        /// Passed by ref to MutateVerbose. It starts null, so writing "a" the first time counts as
        /// a change and writing it again does not.
        /// </summary>
        private string name;

        public event PropertyChangedEventHandler PropertyChanged;

        [Fact]
        public void RelayCommandRunsItsActionWhenItsPredicateAllows()
        {
            int runs = 0;
            bool allowed = false;
            // The predicate closes over the local allowed, so flipping that local changes later
            // CanExecute results without rebuilding the command.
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
        public void LeavingThePageIsAnsweredThroughTheCallback()
        {
            // The handler type is looked up by name in the command's assembly and built with
            // nonPublic set to true, so its constructor need not be public.
            var handler = (IJsDialogHandler)Activator.CreateInstance(typeof(RelayCommand).Assembly.GetType("JsDialogHandler"), true);
            var callback = new DialogCallback();
            Assert.True(handler.OnBeforeUnloadDialog(null, null, "leave?", false, callback));
            // Comparing against a bool? checks that Continue was actually called with success
            // true, not only that the handler returned true.
            Assert.Equal(true, callback.Answer);
        }

        private sealed class DialogCallback : IJsDialogCallback
        {
            public bool? Answer;
            public bool IsDisposed { get; private set; }
            public void Continue(bool success, string userInput) => Answer = success;
            public void Dispose() => IsDisposed = true;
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
