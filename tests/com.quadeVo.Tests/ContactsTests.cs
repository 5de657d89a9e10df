using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace com.quadeVo.Tests
{
    public class ContactsTests
    {
        [Fact]
        public void ADelegationIsSwitchedToThereCoWorkersAreListedAndANewContactIsAGuestOfAnExpense()
        {
            var run = new AppRun();

            run.Run(
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "tap main.menu.swapAccount",
                "tap list.user.delegatedAccess",
                "tap \"Max Durand\"",
                "answer Ok",
                "tap \"Rail Co\"",
                "tap ux_understood_button",
                "tap viewCoworkers",
                "tap btnAddCoworker",
                "type entryFirstName Lea",
                "type entryLastName Petit",
                "type entryEmail lea@acme.example",
                "tap btnAdd",
                "answer Ok",
                "tap ic_delete_coworker",
                "tap tab.all",
                "tap \"Lea Petit\"",
                "type entryRole Buyer",
                "tap btnAdd",
                "answer Ok",
                "tap ic_add_coworker#2",
                "tap \"tab.added (1)\"",
                "tap btnSaveCoworker",
                "tap accessibility.invoice.save.button");

            Assert.Equal(0, run.ExitCode);
            // Returns the output from the first echo of the action onward; for repeated actions
            // such as "answer Ok" or "tap btnAdd", it starts at the first occurrence.
            string After(string action) => run.Output.Substring(run.Output.IndexOf("> " + action));
            // Max's delegation to Ann is listed; switched to it, Ann works in Max's name on his expenses.
            Assert.Contains("row: Max Durand max@acme.example", After("tap list.user.delegatedAccess"));
            // The first "answer Ok" is the one that confirms the switch to Max, so his name must
            // show after it.
            Assert.Contains("label: Max Durand", After("answer Ok"));
            // The guests page lists the co-workers; the contact added there becomes a guest of the expense.
            Assert.Contains("row: Ann Martin ann@acme.example", After("tap viewCoworkers"));
            Assert.Contains("alert: Contact Lea Petit saved. [Ok]", After("tap btnAdd"));
            Assert.Contains("tab (shown): tab.added (1)", After("tap btnAdd"));
            // Between limits the check to the output of the first contact save, before the delete
            // icon is tapped.
            Assert.Contains("row: Lea Petit lea@acme.example", run.Between("> tap btnAdd\n", "> tap ic_delete_coworker"));
            // Removed, the guest is a contact of the list again: opened there, its form shows it, and edited, it is saved;
            // then added again from the list by its add icon.
            Assert.Contains("tab (shown): tab.added (0)", After("tap ic_delete_coworker"));
            Assert.Contains("entry entryLastName (addContact.form.lastname): Petit", After("tap \"Lea Petit\""));
            Assert.Contains("tab: tab.added (1)", After("tap ic_add_coworker"));
            // Screens[^1] is the last screen line printed, the one the run ended on.
            Assert.Equal("screen: com.quadeVo.Fragments.SlidingMenuActivity", run.Screens[^1]);
            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json"))))
            {
                var items = state.RootElement.GetProperty("Items").EnumerateArray().ToList();
                // Single requires exactly one contact in the server state: the one created and
                // then edited with its role.
                var contact = items.Single(i => i.GetProperty("Kind").GetString() == "Contact").GetProperty("Data").GetProperty("Item");
                Assert.Equal("Petit", contact.GetProperty("LastName").GetString());
                Assert.Equal("Buyer", contact.GetProperty("Role").GetString());
                // Only the expense stored under that user id is taken; its guest string must hold
                // both the contact's name and its server id.
                var expense = items.Single(i => i.GetProperty("Kind").GetString() == "Invoice" && i.GetProperty("UserId").GetString() == "3b9f1c2d-5e6a-4b7c-8d9e-0f1a2b3c4d5e").GetProperty("Data").GetProperty("Item");
                Assert.Contains("Lea Petit", expense.GetProperty("CoworkersStr").GetString());
                Assert.Contains(contact.GetProperty("Id").GetString(), expense.GetProperty("CoworkersStr").GetString());
            }
        }

        [Fact]
        public void BackInADelegationThatAddsInvoicesAndGrantsInvoiceRightsReturnsToItsExpenseList()
        {
            // Max's delegation to Ann grants the invoice right besides the employee's (4 + 1024): its home is the expense list.
            var run = new AppRun();
            // 1028 is 1024 + 4, the invoice right plus the employee's, as the comment above
            // states.
            run.SeedServer(data => data["Items"].AsArray().Single(i => (string)i["Kind"] == "Delegation")["Data"]["UserRights"] = 1028);

            run.Run(
                "tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin", "tap ux_understood_button",
                "tap main.menu.swapAccount", "tap list.user.delegatedAccess", "tap \"Max Durand\"", "answer Ok",
                "tap main.menu.missions", "back");

            Assert.Equal(0, run.ExitCode);
            // The output after the last back must show the expense list row.
            Assert.Contains("row: appBar.list.delete Rail Co", run.Output.Substring(run.Output.LastIndexOf("> back")));
        }
    }
}
