/*
 * Drives the "All controls" workflow through TestProgram's host lines, one test per control kind,
 * and checks both each control's view model and the item model behind it. Each test starts a fresh
 * program. OpenAllControlsAt then fills and leaves every user step before the one the test needs,
 * and the test sends its own host lines through Do and asserts on the controls it casts from that
 * step's Controls list. The control and step indices used here must match the order of the fills
 * in Issue12. The last test finishes the workflow and checks the result the server received.
 */
using System;
using System.IO;
using System.Linq;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Engine.Runtime.UI;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    // Issue 12: the input and display controls of a user step (J20-J36), in the "All controls" workflow.
    [Collection("Program")]
    public class Issue12ControlsTests
    {
        // J20: the typed text reaches the item; an e-mail field refuses a text that is no address, and the exit waits.
        [Fact]
        public void TextIsTakenAndCheckedByItsSettings()
        {
            using (var program = TestProgram.Start())
            {
                // Step 0 is opened with nothing entered, so the header, the name field and the
                // e-mail field are all in their initial state.
                var step = program.OpenAllControlsAt(0);
                Assert.Equal("About you", ((HeaderViewModel)step.Controls[0]).Text);
                var name = (TextInputViewModel)step.Controls[1];
                // Both host lines run in order within one Do call; the padded name keeps its
                // spaces in Model.Value, so the text control does not trim on its way to the item.
                program.Do("set CurrentStepOrNull.Controls[1].ValueText \"  anna  \"", "set CurrentStepOrNull.Controls[2].ValueText not-an-email");
                Assert.Equal("  anna  ", name.Model.Value);
                Assert.True(name.IsAcceptable);
                // Controls[2] is the e-mail field, and one refused control is enough to disable
                // the step's first exit, as the next assertion shows.
                Assert.False(step.Controls[2].IsAcceptable);
                Assert.False(step.Exits[0].ExitSelectedCommand.CanExecute(null));

                // Two sets follow each other and the field is judged only by its latest text, so
                // the exit becomes executable once a valid address has landed.
                program.Do("set CurrentStepOrNull.Controls[2].ValueText •••", "set CurrentStepOrNull.Controls[2].ValueText anna@example.com");
                Assert.Equal("anna@example.com", ((TextInputViewModel)step.Controls[2]).Value);
                Assert.True(step.Exits[0].ExitSelectedCommand.CanExecute(null));
                // Next runs the first exit and waits; getting back a different step object shows
                // that the workflow moved on.
                program.Next();
                Assert.NotSame(step, program.Step());
            }
        }

        // J21: a text that is no number, or one out of the item's range, leaves no acceptable value.
        [Fact]
        public void NumberThatIsNoNumberIsRefused()
        {
            using (var program = TestProgram.Start())
            {
                var number = (NumericBoxViewModel)program.OpenAllControlsAt(1).Controls[0];
                // A text that does not parse leaves Model.Value null while DisplayValue keeps the
                // typed text, so the user still sees what they entered.
                program.Do("set CurrentStepOrNull.Controls[0].DisplayValue 12x");
                Assert.Null(number.Model.Value);
                Assert.Equal("12x", number.DisplayValue);
                Assert.False(number.IsAcceptable);
                // 250 parses and reaches the model, yet the step stays unacceptable; this is the
                // item's range rule, checked here on the step rather than on the control.
                program.Do("set CurrentStepOrNull.Controls[0].DisplayValue 250");
                Assert.Equal(250m, number.Model.Value);
                Assert.False(program.Step().IsAcceptable);
                // A comma is taken as the decimal separator: "12,5" is stored as 12.5m, which is
                // within range, so the step becomes acceptable.
                program.Do("set CurrentStepOrNull.Controls[0].DisplayValue 12,5");
                Assert.Equal(12.5m, number.Model.Value);
                Assert.True(program.Step().IsAcceptable);
            }
        }

        // J22: the picked day is kept without its time, and the step hears that it became acceptable.
        [Fact]
        public void DateKeepsTheDay()
        {
            using (var program = TestProgram.Start())
            {
                var step = program.OpenAllControlsAt(2);
                var date = (DatePickerViewModel)step.Controls[0];
                // Step 2 holds the date and the time; while the date is unset, the step is
                // unacceptable.
                Assert.False(step.IsAcceptable);
                // The subscription is made before the set, so only changes caused by it are
                // recorded; the "wait" line lets the notification arrive before the list is read.
                var raised = Issue12.Raised(step);
                program.Do("set CurrentStepOrNull.Controls[0].ValueText \"2024-05-17 14:30\"", "wait");
                // The time of day in the text is dropped, and the model holds midnight of the same
                // day.
                Assert.Equal(new DateTime(2024, 5, 17), date.Model.Value);
                Assert.Contains("IsAcceptable", raised);
                Assert.True(step.IsAcceptable);

                // An unparseable text does not keep the previous day but falls back to today, and
                // ClearValue on this field throws InvalidOperationException.
                program.Do("set CurrentStepOrNull.Controls[0].ValueText someday");
                Assert.Equal(DateTime.Today, date.Model.Value);
                Assert.Throws<InvalidOperationException>(() => date.ClearValue());
            }
        }

        // J23: the time is kept as hours and minutes; the optional field can be emptied again.
        [Fact]
        public void TimeIsKeptAsHoursAndMinutes()
        {
            using (var program = TestProgram.Start())
            {
                var time = (TimePickerViewModel)program.OpenAllControlsAt(2).Controls[1];
                // Seconds are cut off: a text with hours, minutes and seconds is both stored and
                // shown as hours:minutes.
                program.Do("set CurrentStepOrNull.Controls[1].ValueText 19:05:09");
                Assert.Equal("19:05", time.Model.Value);
                Assert.Equal("19:05", time.ValueText);

                var raised = Issue12.Raised(time);
                // A blank text empties the time, which is stored as an empty string rather than
                // null, and the control still counts as acceptable.
                program.Do("set CurrentStepOrNull.Controls[1].ValueText \" \"", "wait");
                Assert.Equal("", time.Model.Value);
                Assert.Contains("IsAcceptable", raised);
                Assert.True(time.IsAcceptable);
            }
        }

        // J24: a box that must be ticked keeps the step until it is.
        [Fact]
        public void CheckBoxMustBeTicked()
        {
            using (var program = TestProgram.Start())
            {
                var step = program.OpenAllControlsAt(3);
                // The question is answered with option two first, so only the unticked box can
                // keep the step unacceptable.
                program.Do("run CurrentStepOrNull.Controls[1].SelectOptionTwoCommand");
                Assert.False(step.IsAcceptable);
                // The box is set through the view model's Value, and the item model, cast to
                // CheckBoxItem, holds true afterwards.
                program.Do("set CurrentStepOrNull.Controls[0].Value true");
                Assert.True(((CheckBoxItem)step.Controls[0].Model).Value);
                Assert.True(step.Exits[0].ExitSelectedCommand.CanExecute(null));
            }
        }

        // J25: one answer clears the other; the refused first option keeps the step.
        [Fact]
        public void RefusedOptionKeepsTheStep()
        {
            using (var program = TestProgram.Start())
            {
                var step = program.OpenAllControlsAt(3);
                var question = (BinaryOptionInputViewModel)step.Controls[1];
                // The box is ticked first so that only the question decides the outcome; choosing
                // option one leaves the step unacceptable.
                program.Do("set CurrentStepOrNull.Controls[0].Value true", "run CurrentStepOrNull.Controls[1].SelectOptionOneCommand");
                Assert.True(question.IsOptionOne);
                Assert.False(step.IsAcceptable);
                // Choosing option two clears option one in the model and makes the step
                // acceptable.
                program.Do("run CurrentStepOrNull.Controls[1].SelectOptionTwoCommand");
                Assert.False(question.Model.IsOptionOne);
                Assert.True(question.Model.IsOptionTwo);
                Assert.True(step.IsAcceptable);
            }
        }

        // J26: a tap opens the menu's choice; its empty row is no choice.
        [Fact]
        public void MenuRowIsChosen()
        {
            using (var program = TestProgram.Start())
            {
                var menu = (MenuSelectionViewModel)program.OpenAllControlsAt(4).Controls[0];
                // The execution's ActivateItemCommand takes the control path as its argument; for
                // a menu it opens the selection dialog, with no row chosen yet.
                program.Do("run ActivateItemCommand CurrentStepOrNull.Controls[0]");
                Assert.True(menu.IsShowingSelectionDialog);
                Assert.False(menu.IsAcceptable);
                // Setting SelectedIndex writes straight through to the model, and the row text
                // shown follows it.
                program.Do("set CurrentStepOrNull.Controls[0].SelectedIndex 3");
                Assert.Equal(3, menu.Model.SelectedIndex);
                Assert.Equal("High", menu.SelectedRowText);
                Assert.True(menu.IsAcceptable);
            }
        }

        // J27: rows of several groups are selected together, a single choice shows its row; none selected is not acceptable.
        [Fact]
        public void ListRowsAreSelected()
        {
            using (var program = TestProgram.Start())
            {
                var step = program.OpenAllControlsAt(4);
                var list = (ListSelectionViewModel)step.Controls[1];
                // The multi-select list shows its rows under two group headers.
                Assert.Equal(new[] { "Mechanics", "Electrics" }, list.ListGroups.Select(g => g.Text));
                // SetModelValue takes a comma-separated list of indices: "1,2" selects rows from
                // both groups, while the control's own large text stays the prompt.
                program.Do("call CurrentStepOrNull.Controls[1].SetModelValue 1,2");
                Assert.Equal(new[] { "Belt", "Fuse" }, list.SelectedRows.Select(r => r.LargeText));
                Assert.Equal(new[] { 1, 2 }, list.Model.Rows.SelectedIndices);
                Assert.Equal("Select an item", list.LargeText);
                Assert.True(list.IsAcceptable);
                // An empty index list clears the selection, and the control becomes unacceptable.
                program.Do("call CurrentStepOrNull.Controls[1].SetModelValue \"\"");
                Assert.False(list.IsAcceptable);

                var site = (ListSelectionViewModel)step.Controls[2];
                // The single-choice list shows the picked row's large and small texts in place of
                // the prompt.
                program.Do("call CurrentStepOrNull.Controls[2].SetModelValue 1");
                Assert.Equal("South", site.LargeText);
                Assert.Equal("Building B", site.SmallText);
                Assert.True(site.IsAcceptable);
            }
        }

        // J28: a single-choice image selection keeps the last tapped image; tapping it again clears it.
        [Fact]
        public void ImageSelectionKeepsOne()
        {
            using (var program = TestProgram.Start())
            {
                var images = (ImageSelectionViewModel)program.OpenAllControlsAt(5).Controls[0];
                // Two taps in a row: tapping cell 2 replaces the selection of cell 1, so only
                // index 2 remains.
                program.Do("run CurrentStepOrNull.Controls[0].Cells[1].ItemSelectedCommand", "run CurrentStepOrNull.Controls[0].Cells[2].ItemSelectedCommand");
                Assert.Equal(new[] { 2 }, images.Model.SelectedIndices);
                Assert.True(images.IsAcceptable);
                // A second tap on the selected cell deselects it and leaves nothing selected.
                program.Do("run CurrentStepOrNull.Controls[0].Cells[2].ItemSelectedCommand");
                Assert.Empty(images.Model.SelectedIndices);
                Assert.False(images.IsAcceptable);
            }
        }

        // J29: the picture the camera gives is kept as the item's file; a cancelled one changes nothing.
        [Fact]
        public void PhotoComesFromTheCamera()
        {
            using (var program = TestProgram.Start())
            {
                var camera = (CameraInputViewModel)program.OpenAllControlsAt(6).Controls[0];
                // PickedFiles writes the source files and returns their folder with a trailing
                // separator, so file names are appended to it directly.
                var picked = Issue12.PickedFiles(program);
                // The answer line plays the camera's reply with a file path; the stored file is
                // named Image.jpeg whatever the source name, and the thumbnail holds the source
                // bytes.
                program.Do("run CurrentStepOrNull.Controls[0].TakePictureCommand", "answer " + picked + "photo.jpg");
                // The picture is handled in the background, so IsComplete is polled before
                // anything is read.
                Issue8.Eventually(() => camera.IsComplete);
                Assert.Equal("Image.jpeg", camera.Model.Value.Name);
                Assert.Equal(File.ReadAllBytes(picked + "photo.jpg"), camera.Thumbnail);

                // The empty answer plays a cancelled picture; the image stream still reads the
                // first photo's content.
                program.Do("run CurrentStepOrNull.Controls[0].TakePictureCommand", "answer \"\"", "wait");
                Assert.Equal("content of photo.jpg", new StreamReader(camera.ImageStreamOrNull).ReadToEnd());
            }
        }

        // J30: the drawn signature is kept as a file; erasing it makes the step unacceptable again.
        [Fact]
        public void SignatureIsDrawnAndErased()
        {
            using (var program = TestProgram.Start())
            {
                var step = program.OpenAllControlsAt(6);
                var signature = (SignatureViewModel)step.Controls[1];
                Assert.False(step.IsAcceptable);
                // SetPicture takes a file path; the value is stored under the name signature.gif,
                // and SignatureValue holds the source file's bytes.
                program.Do("call CurrentStepOrNull.Controls[1].SetPicture " + Issue12.PickedFiles(program) + "sign.gif");
                // Storing the signature happens asynchronously, so acceptability is polled rather
                // than asserted at once.
                Issue8.Eventually(() => step.IsAcceptable);
                Assert.Equal("signature.gif", signature.Model.Value.Name);
                Assert.Equal("content of sign.gif", System.Text.Encoding.UTF8.GetString(signature.SignatureValue));
                // Passing null erases the signature, and the step is unacceptable again.
                program.Do("call CurrentStepOrNull.Controls[1].SetPicture null");
                Assert.Null(signature.SignatureValue);
                Assert.False(step.IsAcceptable);
            }
        }

        // J31: the watcher's position becomes the value as soon as it comes; a failed one shows the failure text, which the item allows.
        [Fact]
        public void LocationComesFromTheWatcher()
        {
            using (var program = TestProgram.Start())
            {
                var location = (LocationInputViewModel)program.OpenAllControlsAt(7).Controls[0];
                // The first reply cannot be read as a position; the display leaves its waiting
                // text for the failure text, and the item still accepts it.
                program.Do("answer nowhere");
                Issue8.Eventually(() => location.Model.Value != null && location.DisplayText != "Acquiring position...");
                Assert.Equal("unknown", location.DisplayText);
                Assert.True(location.IsAcceptable);

                // The time is taken before asking so the assertion below can prove that the value
                // came from the answer; four seconds bounds the wait, which a value arriving only
                // after the watcher's timeout would exceed.
                var asked = DateTime.Now;
                // UpdateLocation asks again; the coordinates are stored as text joined by a comma
                // and a space, and the longitude is read back as a double.
                program.Do("call CurrentStepOrNull.Controls[0].UpdateLocation", "answer 52.52,13.405");
                Issue8.Eventually(() => !string.IsNullOrEmpty(location.Model.Value));
                Assert.True(DateTime.Now - asked < TimeSpan.FromSeconds(4), "the location waited out the timeout");
                Assert.Equal("52.52, 13.405", location.Model.Value);
                Assert.Equal(13.405, location.Coordinates.Longitude);
            }
        }

        // J32: files are added (a second one of the same name is refused), opened and removed.
        [Fact]
        public void FileGalleryAddsOpensAndRemoves()
        {
            using (var program = TestProgram.Start())
            {
                // Step 6 also holds the camera and the signature; the gallery is its third
                // control.
                var gallery = (FileGalleryViewModel)program.OpenAllControlsAt(6).Controls[2];
                var picked = Issue12.PickedFiles(program);
                // The same name is added twice: the second is refused with a toast that Printed
                // counts once, and it is not stored.
                foreach (var file in new[] { "report.txt", "report.txt", "plan.png" })
                    program.Do("run CurrentStepOrNull.Controls[2].AddFileCommand", "answer " + picked + file, "wait");
                Assert.Single(program.Printed("toast: File already exists in a list."));
                Assert.Equal(new[] { "report.txt", "plan.png" }, gallery.Model.Value.Select(f => f.Name));
                Assert.Equal(4, gallery.ControlSubCellCount);

                // Activating a file reference opens it, and the host prints the name it opened.
                program.Do("run ActivateItemCommand CurrentStepOrNull.Controls[2].FileReferences[0]");
                Assert.Single(program.Printed("open file: report.txt"));
                // Deleting the first file and then adding another keeps the order of addition: the
                // remaining file, then the new one.
                program.Do("run CurrentStepOrNull.Controls[2].FileReferences[0].DeleteItemCommand");
                program.Do("run CurrentStepOrNull.Controls[2].AddFileCommand", "answer " + picked + "model.m", "wait");
                Assert.Equal(new[] { "plan.png", "model.m" }, gallery.Model.Value.Select(f => f.Name));
                // After the delete, the prefixes follow list positions 000 and 001 with no gap
                // left by the removed file.
                Assert.Equal(new[] { "control02_000_", "control02_001_" }, gallery.FileReferences.Select(f => f.SubControlPrefix));
                Assert.Equal(new[] { false, true }, gallery.FileReferences.Select(f => f.IsDocument));
            }
        }

        // J33-J35: the information step shows its texts, record field, image and list; links and linked rows open.
        [Fact]
        public void InformationIsShownAndLinksOpen()
        {
            using (var program = TestProgram.Start())
            {
                var step = program.OpenAllControlsAt(8);
                // Step 8 is the information step; its record field shows the name from step 0
                // without the padding it was typed with.
                Assert.Equal("Thank you.", ((StaticTextViewModel)step.Controls[0]).Text);
                Assert.Equal("anna", ((RecordFieldViewModel)step.Controls[1]).Text);
                Assert.Equal("machine.png", ((ImageViewerViewModel)step.Controls[3]).URI);
                var list = (ListPresentationViewModel)step.Controls[4];
                Assert.Equal(new[] { "Help desk", "Sales office" }, list.Items.Select(r => r.LargeText));
                // The list's rows are found among its sub cells by type, and the execution's
                // ActivateItemCommand cannot run on the second row.
                var rows = list.GetControlSubCellViewModels().OfType<ListPresentationRowViewModel>().ToList();
                Assert.False(program.WaitFor<ExecutionViewModel>().ActivateItemCommand.CanExecute(rows[1]));

                // The link control and list sub cell 2 are both activated; the link's open is
                // printed at once, while the row's open is printed later, so it is polled.
                program.Do("run CurrentStepOrNull.Controls[2].FollowLinkCommand", "run ActivateItemCommand CurrentStepOrNull.Controls[4].GetControlSubCellViewModel(2)");
                Assert.Single(program.Printed("open link (Web): https://www.example.org/manual"));
                Issue8.Eventually(() => program.Printed("open link (Web): http://www.example.org/help").Any());
            }
        }

        // J36: the app is launched with the job's values; what it returns on success becomes the job's values, and everything
        // entered in the workflow reaches the server with its result.
        [Fact]
        public void ExternalAppValuesTravelWithTheResult()
        {
            using (var program = TestProgram.Start())
            {
                // The launcher is the sixth control of the information step.
                var launcher = (ExternalAppLauncherViewModel)program.OpenAllControlsAt(8).Controls[5];
                // Launching prints the app's launch line and saves the job's values to a file
                // whose path follows the "saved: " prefix; that file holds the name entered
                // earlier.
                program.Do("run CurrentStepOrNull.Controls[5].LaunchCommand", "wait");
                Assert.Single(program.Printed("launch app: scanner://scan scanner://scan scanner:scan"));
                Assert.Contains("\"anna\"", File.ReadAllText(program.Printed("saved: ").Single().Substring("saved: ".Length)));
                // The service call plays the app calling back; a failure callback leaves IsSuccess
                // false and the launcher keeps its prompt text.
                program.Do("call $ILaunchFromExternalLinkService.LaunchWorkFlowLinkOrSaveForLaterExcecution scanner://ncflowfailed", "wait");
                Assert.False(launcher.IsSuccess);
                Assert.Equal("Scan the label", launcher.LargeText);

                // A success callback with a query parameter changes the large text and stores the
                // parameter in ExternalAppCallbackValues under its name.
                program.Do("run CurrentStepOrNull.Controls[5].LaunchCommand", "call $ILaunchFromExternalLinkService.LaunchWorkFlowLinkOrSaveForLaterExcecution scanner://ncflowsuccess?code=4711", "wait");
                Assert.Equal("Label scanned", launcher.LargeText);
                Assert.Equal("4711", launcher.Model.ExternalAppCallbackValues["code"]);
                // Leaving the last step finishes the execution; Result then waits until the server
                // holds it.
                program.Next();

                var result = program.Result();
                // File contents travel under Files, keyed by item name, as byte arrays; the photo
                // carries the first picture's bytes, since the cancelled second take changed
                // nothing.
                Assert.Equal("content of photo.jpg", System.Text.Encoding.UTF8.GetString((byte[])result["Files"]["Photo"][0]["Content"]));
                var values = result["Values"];
                // Each value is read as a string and joined with bars, so one assertion covers
                // every item in step order, down to the callback's code. Count and Parts come from
                // Issue12's fills (12, and indices 0 and 2), not from the earlier tests, because
                // each test starts fresh.
                Assert.Equal("anna|anna@example.com|12|2024-05-17|14:30|true|Yes|High|Gear, Fuse|South|Green|Image.jpeg|signature.gif|report.txt|52.52, 13.405|4711",
                    string.Join("|", new[] { "Name", "Email", "Count", "Date", "Time", "Agree", "Instructions", "Priority", "Parts", "Site", "Colour", "Photo", "Signature", "Files", "Position", "code" }.Select(n => (string)values[n])));
            }
        }
    }
}
