using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace com.quadeVo.Tests
{
    public class MileageTests
    {
        [Fact]
        public void AVehicleAddedIsListedAndATripWithItIsPricedFromTheScaleSavedAndListed()
        {
            var run = new AppRun();
            var png = Path.Combine(AppRun.NewDirectory(), "car.png");
            File.WriteAllBytes(png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC"));

            run.Run(
                "tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin", "tap ux_understood_button",
                // A vehicle (refused while its power is 0), saved with the form's button, given a picture and sent for
                // validation (the company has a workflow by vehicles).
                "tap appBar.list.vehicleList", "tap appBar.list.add", "tap ux_understood_button",
                "type editTextLibelleVehicle Clio", "tap appBar.list.add", "answer choice.ok",
                "type editTextPower 5", "type editTextDistanceTraveled 1000", "tap appBar.list.add", "tap Clio",
                "tap btnAttachedFiles", "tap btnAddNewAttachedFile", "tap album", "file " + png, "tap save", "back",
                "tap appBar.list.sendToValidation", "answer choice.ok",
                "back", "back",
                // A trip Paris - Lyon with it: the places from the company's, the distance typed.
                "tap fabMenu", "tap layBottomOptionAddFraisKilometriques",
                "tap mileage.tripsteps.departure.place.placeholder", "type mileage.form.search Paris", "tap \"Acme Paris : 1 rue de Rivoli, 75001, Paris\"",
                "tap mileage.tripsteps.step.place.placeholder", "type mileage.form.search Lyon", "tap \"Acme Lyon : 10 place Bellecour, 69002, Lyon\"",
                "type txtMileageParcourueOccurence 105",
                "tap mileage.calculation.details", "back",
                "tap appBar.list.add");

            Assert.Equal(0, run.ExitCode);
            var vehicleList = run.Between("> answer choice.ok", "> back");
            Assert.Contains("screen: com.quadevo.bratera.VehicleListActivity", vehicleList);
            // With no vehicle yet, the list offers to add one.
            Assert.Contains("button buttonNoVehicle", run.Between("> tap appBar.list.vehicleList", "> tap appBar.list.add"));
            Assert.Contains("row: Clio vehicle.type.car 5 ", vehicleList);
            Assert.Contains("alert: exception.vehicle.errorPower", run.Between("> type editTextLibelleVehicle Clio", "> answer choice.ok"));
            // Saved with the form's button: listed, with its distance in km; its picture then comes back from the server.
            var saved = run.Between("> type editTextDistanceTraveled 1000", "> tap Clio");
            Assert.Contains("row: Clio vehicle.type.car 5 ", saved);
            Assert.Contains(" 1000 Km ", saved);
            Assert.Contains("row: car.png", run.Between("> tap save", "> back"));
            // The amount from the company's scale for a 5 CV car (0.636 a km), and its equation in the details.
            Assert.Contains("edit txtMileageValue (disabled): 66.78", run.Between("> type txtMileageParcourueOccurence 105", "> tap mileage.calculation.details"));
            var details = run.Between("> tap mileage.calculation.details", "> back");
            Assert.Contains("screen: com.quadevo.bratera.MileageCalculationDetailsActivity", details);
            Assert.Contains("label: (105km * 0.636) = 66.78 EUR", details);
            var end = run.Output.Substring(run.Output.LastIndexOf("> tap appBar.list.add"));
            Assert.Equal("screen: com.quadeVo.Fragments.SlidingMenuActivity", run.Screens.Last());
            Assert.Contains("Paris-Lyon", end.Split('\n').Single(l => l.TrimStart().StartsWith("row:")));

            var items = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json")))["Items"];
            JToken Held(string kind) => items.Single(i => (string)i["Kind"] == kind && (string)i["UserId"] == "7e2d4b6a-3c5e-4f70-9a1b-2c3d4e5f6a7b")["Data"];
            var vehicle = Held("Vehicle")["Item"];
            var trip = Held("Invoice")["Item"];
            Assert.Equal(("Clio", (string)vehicle["Id"]), ((string)vehicle["Name"], (string)Held("VehicleAssignment")["Item"]["Vehicle_Id"]));
            Assert.Equal((66.78m, (string)vehicle["Id"]), ((decimal)trip["Value"], (string)trip["Vehicle_Id"]));
        }

        [Fact]
        public void ASavedTripOpenedAgainKeepsItsOwnHomeWorkDistanceAndAmount()
        {
            // Acme turns the home-work deduction on; a trip saved with 10 km, then another with 25 km (now the
            // user's default): the first opened again still shows its 10 km and its amount.
            var run = new AppRun();
            var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "..", "..", "Start", "debug", "data.json")));
            data["Companies"][0]["Settings"]["HasMileageHomeDistance"] = "True";
            File.WriteAllText(Path.Combine(run.ServerDirectory, "state.json"), data.ToJsonString());
            string[] Trip(string name, string homeDistance) => new[] {
                "tap fabMenu", "tap layBottomOptionAddFraisKilometriques",
                "tap mileage.tripsteps.departure.place.placeholder", "type mileage.form.search Paris", "tap \"Acme Paris : 1 rue de Rivoli, 75001, Paris\"",
                "tap mileage.tripsteps.step.place.placeholder", "type mileage.form.search Lyon", "tap \"Acme Lyon : 10 place Bellecour, 69002, Lyon\"",
                "type txtMileageParcourueOccurence 105", "tap checkBoxHasMileageHomeDistance", "type txtMileageHomeDistance " + homeDistance,
                "type txtMileageName " + name, "tap appBar.list.add" };

            run.Run(new[] {
                "tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin", "tap ux_understood_button",
                "tap appBar.list.vehicleList", "tap appBar.list.add", "tap ux_understood_button",
                "type editTextLibelleVehicle Clio", "type editTextPower 5", "tap appBar.list.add", "back" }
                .Concat(Trip("TripA", "10")).Concat(Trip("TripB", "25")).Append("tap TripA").ToArray());

            Assert.Equal(0, run.ExitCode);
            var opened = run.Output.Substring(run.Output.LastIndexOf("> tap TripA"));
            Assert.Contains("edit txtMileageHomeDistance: 10", opened);
            Assert.Contains("edit txtMileageValue (disabled): 60.42", opened);
        }

        [Fact]
        public void AStartDateChangedAfterComingBackFromTheAttachedFilesWarnsOnce()
        {
            // In Paris the first of January of last year, the earliest the picker offers, counts as two years
            // old (the check compares UTC years): the form warns once, not once more for each earlier showing.
            var run = new AppRun { TimeZone = "Europe/Paris" };
            run.Run("tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin", "tap ux_understood_button",
                "tap fabMenu", "tap layBottomOptionAddFraisKilometriques", "type txtMileageOccurence 2",
                "tap layoutAttachedFiles", "back", "tap BtnMileageFrom", $"answer {DateTime.Now.Year - 1}-01-01");

            Assert.Equal(0, run.ExitCode);
            var picked = run.Output.Substring(run.Output.LastIndexOf("> answer"));
            Assert.Single(picked.Split('\n').Where(l => l.Contains("alert: mileage.old.readOnly")));
        }
    }
}
