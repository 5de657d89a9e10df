/*
 * Exercises the app's custom Xamarin.Forms controls, behaviors and converters one at a time. Each
 * test builds an element, attaches a behavior or sets a property, and asserts on the resulting
 * state. The Forms collection keeps these tests from running in parallel with other tests in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace XamlForms.Tests
{
    [Collection("Forms")]
    public class ControlsTests
    {
        public ControlsTests()
        {
            // xUnit builds a new instance for each test, so the Forms host is initialized before
            // every test in the class.
            FormsHost.Init();
        }

        [Fact]
        public void ConfirmPasswordBehavior_IsValid_only_while_both_entries_match()
        {
            var password = new PasswordEntry();
            var confirmation = new PasswordEntry();
            var behavior = new ConfirmPasswordBehavior { CompareToEntry = password };
            // The behavior is attached to the confirmation entry and compares it with
            // CompareToEntry, so it goes on the confirmation, not on the password entry.
            confirmation.Behaviors.Add(behavior);

            password.Text = "Secret1!";
            confirmation.Text = "Secret";
            Assert.False(behavior.IsValid);

            confirmation.Text = "Secret1!";
            Assert.True(behavior.IsValid);

            // After the compared entry changes, its new text no longer matches the confirmation,
            // so IsValidPassword refuses it.
            password.Text = "Other";
            Assert.False(behavior.IsValidPassword(password.Text));
        }

        [Fact]
        public void RequiredValidatorBehavior_IsValid_only_with_text()
        {
            var entry = new Entry();
            var behavior = new RequiredValidatorBehavior();
            entry.Behaviors.Add(behavior);

            entry.Text = "abc";
            Assert.True(behavior.IsValid);
            // Whitespace alone counts as no text.
            entry.Text = "   ";
            Assert.False(behavior.IsValid);
        }

        [Fact]
        public void LoginEntry_forwards_the_android_unfocus()
        {
            var entry = new LoginEntry();
            var unfocused = 0;
            entry.AndroidUnFocused += () => unfocused++;

            // Raising the event directly calls the subscribed handler once.
            entry.FireAndroidUnFocused();

            Assert.Equal(1, unfocused);
        }

        [Fact]
        public void ExtendedListView_shows_the_items_by_pages()
        {
            // With LimitLoadItems at 2, only the first two of the five items are shown.
            var list = new ExtendedListView { LimitLoadItems = 2 };

            list.SetItemsSource(new List<string> { "a", "b", "c", "d", "e" });

            Assert.Equal(new[] { "a", "b" }, list.ItemsSource.Cast<object>());
        }

        [Fact]
        public void Converters_convert_as_the_pages_bind_them()
        {
            Assert.Equal(false, new InverseBooleanConverter().Convert(true, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(FontAttributes.Bold, new BoldConverter().Convert(true, typeof(FontAttributes), null, CultureInfo.InvariantCulture));
            // Under the invariant culture the decimal 12.5 is shown with two decimals.
            Assert.Equal("12.50", new ValueConverter().Convert(12.5m, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.FromHex("#FF0000"), new StateColorToColorConverter().Convert("#FF0000", typeof(Color), null, CultureInfo.InvariantCulture));
            // The converter takes SelectedItem out of the event args, here "item".
            var args = new SelectedItemChangedEventArgs("item", 0);
            Assert.Equal("item", new SelectedItemEventArgsToSelectedItemConverter().Convert(args, typeof(object), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void EventToCommandBehavior_runs_the_command_with_the_selected_item()
        {
            var list = new ListView { ItemsSource = new[] { "one", "two" } };
            object executedWith = null;
            object callbackSender = null;
            list.Behaviors.Add(new EventToCommandBehavior
            {
                EventName = nameof(ListView.ItemSelected),
                Command = new Command(p => executedWith = p),
                Converter = new SelectedItemEventArgsToSelectedItemConverter(),
                CommandCallback = sender => callbackSender = sender
            });

            // Setting SelectedItem raises ItemSelected. The behavior turns its args into the item
            // through the converter, runs the command with that item, and passes the list to the
            // callback as sender.
            list.SelectedItem = "two";

            Assert.Equal("two", executedWith);
            Assert.Same(list, callbackSender);
        }
    }
}
