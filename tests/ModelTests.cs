/*
 * Parent and Child are defined here, and the list tests use them too. The model tests check three
 * things: Children drives HasChild and IsExpanded with change events in a fixed order, IsShown
 * raises on every set, and TappedCommand calls OnTapped.
 */
using System.Collections.Generic;
using WELLATO.XForms.Controls.Models;
using Xunit;

namespace WELLATO.XForms.Controls.Tests
{
    class Parent : ParentListItem
    {
        /// <summary>
        /// Taps counts OnTapped calls, so a test can check that the command reached it.
        /// </summary>
        public int Taps;

        protected override void OnTapped() => Taps++;
    }

    class Child : ChildListItem
    {
    }

    public class ModelTests
    {
        [Fact]
        public void SettingChildrenSetsHasChildAndIsExpanded()
        {
            var parent = new Parent();
            var changed = new List<string>();
            parent.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            parent.Children = new[] { new Child() };
            Assert.True(parent.HasChild);
            Assert.True(parent.IsExpanded);
            // Children changes first, then HasChild, then IsExpanded, each raising its own event.
            Assert.Equal(new[] { "Children", "HasChild", "IsExpanded" }, changed);

            // An empty array counts as no children, just as null does.
            parent.Children = new Child[0];
            Assert.False(parent.HasChild);
            Assert.False(parent.IsExpanded);

            parent.Children = new[] { new Child() };
            parent.Children = null;
            Assert.False(parent.HasChild);
            Assert.False(parent.IsExpanded);
        }

        [Fact]
        public void IsShownRaisesOnEverySet()
        {
            var child = new Child();
            var changed = new List<string>();
            child.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The second set uses an equal value and still raises an event.
            child.IsShown = false;
            child.IsShown = false;

            Assert.Equal(new[] { "IsShown", "IsShown" }, changed);
        }

        [Fact]
        public void TappedCommandRunsOnTapped()
        {
            var parent = new Parent();

            parent.TappedCommand.Execute(null);

            Assert.Equal(1, parent.Taps);
        }
    }
}
