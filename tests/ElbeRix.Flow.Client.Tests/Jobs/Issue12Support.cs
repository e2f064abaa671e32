using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>The steps the issue-12 tests share: the "All controls" workflow, filled step by step as a user does.</summary>
    static class Issue12
    {
        /// <summary>The host lines that fill each user step of "All controls" acceptably, in the steps' order ({0} is the folder of picked files).</summary>
        static readonly string[][] Fills =
        {
            new[] { "set CurrentStepOrNull.Controls[1].ValueText \"  anna  \"", "set CurrentStepOrNull.Controls[2].ValueText anna@example.com" },
            new[] { "set CurrentStepOrNull.Controls[0].DisplayValue 12" },
            new[] { "set CurrentStepOrNull.Controls[0].ValueText 2024-05-17", "set CurrentStepOrNull.Controls[1].ValueText 14:30" },
            new[] { "set CurrentStepOrNull.Controls[0].Value true", "run CurrentStepOrNull.Controls[1].SelectOptionTwoCommand" },
            new[] { "set CurrentStepOrNull.Controls[0].SelectedIndex 3", "call CurrentStepOrNull.Controls[1].SetModelValue 0,2",
                "call CurrentStepOrNull.Controls[2].SetModelValue 1" },
            new[] { "run CurrentStepOrNull.Controls[0].Cells[1].ItemSelectedCommand" },
            new[]
            {
                "run CurrentStepOrNull.Controls[0].TakePictureCommand", "answer {0}photo.jpg", "call CurrentStepOrNull.Controls[1].SetPicture {0}sign.gif",
                "run CurrentStepOrNull.Controls[2].AddFileCommand", "answer {0}report.txt",
            },
            new[] { "answer 52.52,13.405" },
        };

        /// <summary>What each step shows once its fill has landed (pictures and locations come in the background).</summary>
        static readonly Func<UserStepViewModel, bool>[] Filled =
        {
            s => s.IsAcceptable, s => s.IsAcceptable, s => s.IsAcceptable, s => s.IsAcceptable, s => s.IsAcceptable, s => s.IsAcceptable,
            s => s.IsAcceptable && ((CameraInputViewModel)s.Controls[0]).IsComplete && ((FileGalleryViewModel)s.Controls[2]).Value.Count == 1,
            s => ((LocationInputViewModel)s.Controls[0]).Value != null,
        };

        /// <summary>Signs in, starts "All controls" from the menu and fills the user steps before the given one.</summary>
        public static UserStepViewModel OpenAllControlsAt(this TestProgram program, int step)
        {
            var picked = PickedFiles(program);
            program.SignIn();
            program.Do("run ItemSelectedCommand Menu.Menus[0].WorkflowCategories[0].Items[1]");
            program.WaitFor<ExecutionViewModel>();
            for (var i = 0; i < step; i++)
            {
                program.Do(Fills[i].Select(l => string.Format(l, picked)).ToArray());
                Issue8.Eventually(() => Filled[i](program.Step()));
                program.Next();
            }
            return program.Step();
        }

        public static UserStepViewModel Step(this TestProgram program)
        {
            return Assert.IsType<UserStepViewModel>(((ExecutionViewModel)program.Host.Current).CurrentStepOrNull);
        }

        /// <summary>Leaves the current step by its (first) exit.</summary>
        public static void Next(this TestProgram program)
        {
            program.Do("run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait");
        }

        /// <summary>The result of the finished execution, as the server took it.</summary>
        public static JObject Result(this TestProgram program)
        {
            Issue8.Eventually(() => program.Server.FinishedExecutions.Any());
            return JObject.Parse(program.Server.FinishedExecutions.Single().Result);
        }

        /// <summary>The files the user picks (a photo, a signature, documents), in a folder of the device; its path ends with a separator.</summary>
        public static string PickedFiles(TestProgram program)
        {
            var folder = Path.Combine(program.DataFolder, "picked") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            foreach (var file in new[] { "photo.jpg", "sign.gif", "report.txt", "plan.png", "model.m" })
                File.WriteAllText(folder + file, "content of " + file);
            return folder;
        }

        /// <summary>The names of the properties the object raises changes of, from now on.</summary>
        public static List<string> Raised(INotifyPropertyChanged source)
        {
            var raised = new List<string>();
            source.PropertyChanged += (s, e) => { lock (raised) raised.Add(e.PropertyName); };
            return raised;
        }
    }
}
